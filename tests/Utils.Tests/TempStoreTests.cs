/*
 * Tests TTempStore folders under one shared root, set through the static s_RootPath before each
 * test. Each test names its stores from a fresh GUID, possibly with a suffix, and Dispose deletes
 * every folder whose name starts with that GUID.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Utils;
using Xunit;

namespace Utils.Tests
{
    public class TempStoreTests : IDisposable
    {
        // One root for every run: Mono raises Application.ApplicationExit, and so ClearFolder, as
        // each message loop ends, so the root must stay.
        private static readonly string s_root = Path.Combine(Path.GetTempPath(), "Utils.Tests") + @"\";
        private readonly string m_name = Guid.NewGuid().ToString("N");

        public TempStoreTests()
        {
            Directory.CreateDirectory(s_root);
            TTempStore.s_RootPath = s_root;
        }

        public void Dispose()
        {
            foreach (var dir in new DirectoryInfo(s_root).GetDirectories(m_name + "*")) dir.Delete(true);
        }

        [Fact]
        public void FilesAreSavedFoundTestedAndDeletedByNameAndById()
        {
            ITempStore store = TTempStore.GetStore(m_name, ".bin");
            // Four ways in: bytes by name, bytes by id, a StringBuilder stored as UTF-8 text and a
            // copy of an existing file.
            store.SaveFileWithName(new byte[] { 1, 2 }, "a");
            store.SaveFileWithId(new byte[] { 3 }, 7);
            ((TTempStore)store).SaveFileWithName(new StringBuilder("текст"), "b");
            string source = Path.GetTempFileName();
            File.WriteAllText(source, "copy");
            store.SaveFileWithName(source, "c");
            // Deleting the source shows the store holds its own copy.
            File.Delete(source);

            Assert.Equal(new byte[] { 1, 2 }, store.GetFileByName("a"));
            Assert.Equal(new byte[] { 3 }, store.GetFileById(7));
            Assert.Equal("текст", Encoding.UTF8.GetString(store.GetFileByName("b")));
            Assert.Equal("copy", File.ReadAllText(store.FindFileByName("c")));
            // An id file is named "_id-<id>_Name-no_" plus the extension.
            Assert.EndsWith("_id-7_Name-no_.bin", store.FindPathById(7));
            Assert.True(store.isFileWithIdExists(7));
            Assert.False(store.isFileWithIdExists(8));
            // A missing id gives null rather than an exception.
            Assert.Null(store.GetFileById(8));
            Assert.Equal(4, store.Count());
            // GetFiles takes a file-name search pattern.
            Assert.Equal(new[] { "_id-7_Name-no_.bin" }, store.GetFiles("_id-7*").Select(f => f.Name).ToArray());

            Assert.True(store.FileWithNameDelete("a"));
            Assert.False(store.isFileWithNameExists("a"));
            // Deleting a name that is already gone returns false.
            Assert.False(store.FileWithNameDelete("a"));
            Assert.Null(store.GetFileByName("a"));
            store.Clear();
            Assert.Empty(store);
        }

        [Fact]
        public void AnIdOrANameFindsOnlyItsOwnFilesNotThoseWithLongerOnes()
        {
            ITempStore byId = TTempStore.GetStore(m_name, ".bin");
            // "_id-70_Name-no_.bin" begins with "_id-7", yet id 7 is not found in it.
            byId.SaveFileWithId(new byte[] { 70 }, 70);
            Assert.False(byId.isFileWithIdExists(7));
            Assert.Null(byId.GetFileById(7));

            // The null pass makes a store without an extension, under a different folder name than
            // the ".bin" one.
            foreach (string extension in new[] { ".bin", null })
            {
                ITempStore store = TTempStore.GetStore(m_name + extension + "-names", extension);
                store.SaveFileWithName(new byte[] { 2 }, "ab");
                Assert.False(store.isFileWithNameExists("a"));
                Assert.Null(store.GetFileByName("a"));
                Assert.False(store.FileWithNameDelete("a"));
                Assert.Equal(new byte[] { 2 }, store.GetFileByName("ab"));
            }
        }

        [Fact]
        public void EmptyAndLegacyStores()
        {
            TTempStore.GetStore(m_name).SaveFileWithName(new byte[] { 1 }, "x");
            Assert.NotNull(TTempStore.GetLegacyStore(m_name));
            // GetEmptyStore returns the store with "x" already gone.
            Assert.Empty(TTempStore.GetEmptyStore(m_name));
            Assert.Null(TTempStore.GetLegacyStore(m_name + "-missing"));
            // GetLegacyStore returns null for a missing folder and does not create it.
            Assert.False(Directory.Exists(s_root.TrimEnd('\\') + "/" + m_name + "-missing"));
            // The id, page number and type are placed into a fixed pattern, as the expected name
            // shows.
            Assert.Equal("TIFIMAGE_12PAGENUM3TYPE1", TTempStore.CreateName(12, 3, 1));
        }

        [Fact]
        public void OldFilesAndOldEmptyFoldersGoWhenTheMessageLoopEnds()
        {
            ITempStore store = TTempStore.GetStore(m_name);
            store.SaveFileWithName(new byte[] { 1 }, "old");
            store.SaveFileWithName(new byte[] { 2 }, "young");
            // Under Mono the creation time reads the last write time.
            File.SetLastWriteTime(store.FindFileByName("old"), DateTime.Now.AddDays(-5));
            ITempStore empty = TTempStore.GetStore(m_name + "-empty");
            // An empty folder dated five days back, for the cleanup below.
            Directory.SetLastWriteTime(empty.GetFolder(), DateTime.Now.AddDays(-5));

            // An empty run only to end a message loop, which triggers the cleanup; the
            // five-day-old file and empty folder go, while the new file stays.
            MessageLoop.Run(() => 0, dialog => { });

            Assert.False(store.isFileWithNameExists("old"));
            Assert.True(store.isFileWithNameExists("young"));
            Assert.False(Directory.Exists(empty.GetFolder()));
        }
    }
}
