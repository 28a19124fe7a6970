/*
 * Checks All's sequence helpers: Of builds a sequence, Sum and Every apply a delegate, and OfThose
 * flattens.
 */
using System.Linq;
using Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Utils.Tests
{
    public class AllTests
    {
        [Fact]
        public void SumOfAndEveryWorkThroughTheirDelegates()
        {
            var words = All.Of("a", "bb", "ccc");
            Assert.Equal(new[] { "a", "bb", "ccc" }, words.ToArray());
            Assert.Equal(6, All.Sum(words, w => w.Length));
            Assert.Equal(new[] { "bb", "ccc" }, All.Every(words, w => w.Length > 1).ToArray());
        }

        [Fact]
        public void OfThoseFlattensSequencesAndDropsDuplicates()
        {
            var merged = All.OfThose<int>(1, new[] { 2, 3, 1 }, All.Of(3, 4), 2);
            // The result is sorted before the comparison, so only its content, each number once,
            // is checked.
            Assert.Equal(new[] { 1, 2, 3, 4 }, merged.OrderBy(i => i).ToArray());
        }
    }
}
