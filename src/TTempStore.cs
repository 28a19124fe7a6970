/*
 * Keeps byte and text files in a per-store subfolder of a shared root under the application
 * startup folder. Each file is named _id-{id}_Name-{name}{extension}, so it can be found again by
 * id or by name with a wildcard mask. Instances come from the static Get*Store factories or from
 * the public constructor, which creates the subfolder. On application exit a static cleanup walks
 * every subfolder of the root and deletes files and empty folders older than the configured number
 * of days. A store can also be enumerated as the files in its folder, or converted to a
 * DirectoryInfo for that folder.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace Utils
{
	public class TTempStore : ITempStore, IEnumerable, IEnumerable<FileInfo>
	{
		/// <summary>
		/// Paths are joined by plain concatenation, so the root must end with a backslash.
		/// </summary>
		public static string s_RootPath;

		private static int s_iDaysToLive; //set it in days
		string strFolder; //path to folder;
		string strExtension;

		static TTempStore()
		{
			s_RootPath = Application.StartupPath + @"\TMP\";
			s_iDaysToLive = 3;
			// Removing the handler before adding it keeps a single subscription.
			Application.ApplicationExit -= new EventHandler(Application_ApplicationExit);
			Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
		}

		static void Application_ApplicationExit(object sender, EventArgs e)
		{
			ClearFolder();
		}

		public string GetFolder()
		{
			return strFolder;
		}

		#region internal members
		string m_strMask = "*.*";
		private TTempStore()
		{
		}
		#endregion internal members

		#region public members
		public TTempStore(string _strRoot, string _strExtention)
		{
			// The subfolder is created if it is missing; an existing folder keeps its files.
			strFolder = TTempStore.GetRoot() + _strRoot + @"\";
			System.IO.Directory.CreateDirectory(strFolder);
			strExtension = _strExtention;

		}

		private string CreateFileNameWithIdAndName(int _id, string _strName)
		{
			// An id of -1 means no id. With extension .bin, id 7 and name no_ give
			// _id-7_Name-no_.bin, while name a with no id gives _id-no_Name-a.bin; a null
			// extension adds nothing.
			if(_id == -1)
				return string.Format("_id-no_Name-{0}", _strName) + strExtension;
			else
				return string.Format("_id-{0}_Name-{1}", _id, _strName) + strExtension;
		}

		private string CreateFileNameWithId(int _id)
		{
			return this.CreateFileNameWithIdAndName(_id, "no_");
		}

		public string CreateFileNameWithName(string _strName)
		{
			return this.CreateFileNameWithIdAndName(-1, _strName);
		}

		public string CreatePathWithId(int _id)
		{
			return strFolder + this.CreateFileNameWithId(_id);
		}

		private string CreatePathWithIdAndName(int _id, string _strName)
		{
			return strFolder + this.CreateFileNameWithIdAndName(_id, _strName);
		}

		private string CreatePathWithName(string _strName)
		{
			return strFolder + CreateFileNameWithName(_strName);
		}

		public string FindFileById(int _id)
		{
			DirectoryInfo di = new DirectoryInfo(strFolder);
			// With no extension the mask ends in "*", so files with any extension match. Example:
			// "_id-7_*.bin"; the "_" after the id keeps id 70 out.
			string strMask = string.Format("_id-{0}_*{1}", _id, string.IsNullOrEmpty(strExtension) ? "*" : strExtension);
			FileInfo[] rgFis = di.GetFiles(strMask);
			// When several files match, the first one that GetFiles reports is returned; null
			// means no match.
			return rgFis.Length > 0 ? rgFis[0].FullName : null;
		}

		public string FindPathById(int _id)
		{
			string strf = FindFileById(_id);
			if (strf != null)
				return strf;
			return null;
		}

		public string FindFileByName(string _strName)
		{
			DirectoryInfo di = new DirectoryInfo(strFolder);
			// Matches files saved with or without an id: for name a and extension .bin, the mask
			// *_Name-a.bin finds both _id-no_Name-a.bin and _id-7_Name-a.bin.
			string strMask = string.Format("*_Name-{0}{1}", _strName, string.IsNullOrEmpty(strExtension) ? ".*" : strExtension);
			FileInfo[] rgFis = di.GetFiles(strMask);
			return rgFis.Length > 0 ? rgFis[0].FullName : null;
		}

		public bool isFileWithIdExists(int _id)
		{
			DirectoryInfo di = new DirectoryInfo(strFolder);
			string strMask = string.Format("_id-{0}_*{1}", _id, string.IsNullOrEmpty(strExtension) ? "*" : strExtension);
			FileInfo[] rgFis = di.GetFiles(strMask);
			return rgFis.Length > 0;
		}

		public bool isFileWithNameExists(string _strName)
		{
			DirectoryInfo di = new DirectoryInfo(strFolder);
			string strMask = string.Format("*_Name-{0}{1}", _strName, string.IsNullOrEmpty(strExtension) ? ".*" : strExtension);
			FileInfo[] rgFis = di.GetFiles(strMask);
			return rgFis.Length > 0;
		}

		public bool FileWithNameDelete(string _strName)
		{
			DirectoryInfo di = new DirectoryInfo(strFolder);
			string strMask = string.Format("*_Name-{0}{1}", _strName, string.IsNullOrEmpty(strExtension) ? ".*" : strExtension);
			FileInfo[] rgFis = di.GetFiles(strMask);
			bool bHit = false;
			foreach (FileInfo fi in rgFis)
			{
				try
				{
					fi.Delete();
				}
				catch (Exception ex)
				{
					ErrMsg.Show(string.Format("Ошибка при удалении файла {0} : {1}", fi.FullName, ex.Message));
				}
				// A match counts as a hit even when deleting it failed and was reported; the loop
				// goes on with the remaining files.
				bHit = true;
			}
			return bHit;
		}

		public byte[] GetFileById(int _id)
		{
			string strFileName = FindFileById(_id);
			if (strFileName != null)
				return File.ReadAllBytes(strFileName);
			return null;
		}

		public byte[] GetFileByName(string _strName)
		{
			string strFileName = FindFileByName(_strName);
			if (strFileName != null)
				return File.ReadAllBytes(strFileName);
			return null;
		}

		public void SaveFileWithId(byte[] _rgBytes, int _id)
		{
			// The name part is no_, so saving the same id again overwrites the same file.
			string strFileName = this.CreatePathWithId(_id);

			File.WriteAllBytes(strFileName, _rgBytes);
		}

		public void SaveFileWithName(byte[] _rgBytes, string _strName)
		{
			string strFileName = CreatePathWithName(_strName);
			File.WriteAllBytes(strFileName, _rgBytes);
		}

		public void SaveFileWithName(StringBuilder _sb, string _strName, System.Text.Encoding _enc)
		{
			string strFileName = CreatePathWithName(_strName);
			File.WriteAllText(strFileName, _sb.ToString(), _enc);
		}
		public void SaveFileWithName(StringBuilder _sb, string _strName)
		{
			string strFileName = CreatePathWithName(_strName);
			// Without an encoding the text is written as UTF-8 with no byte order mark.
			File.WriteAllText(strFileName, _sb.ToString());
		}
		public void SaveFileWithName(string _strFile, string _strName)
		{
			string strFileName = CreatePathWithName(_strName);
			// Copies an existing file into the store and overwrites any earlier file with that
			// name.
			File.Copy(_strFile, strFileName, true);
		}

		public static void ClearFolder()
		{
			DirectoryInfo di = new DirectoryInfo(s_RootPath);
			foreach (DirectoryInfo dirName in di.GetDirectories())
			{
				foreach (FileInfo fileToDelete in dirName.GetFiles())
				{
					// TimeSpan.Days counts whole days, so with 3 days to live a file aged 3 days
					// 23 hours stays and one aged 4 days is deleted.
					if ((DateTime.Now - fileToDelete.CreationTime).Days > s_iDaysToLive)
					{
						try
						{
							fileToDelete.Delete();
						}
						catch (IOException)
						{
							// a file still open stays until a later exit
						}
					}
				}
				// A folder is removed only when it is old enough and no files remain in it after
				// the pass above; files lying directly in the root are never looked at.
				if ((DateTime.Now - dirName.CreationTime).Days > s_iDaysToLive)
				{
					try
					{
						if (dirName.GetFiles().Length == 0)
							dirName.Delete(true);
					}
					catch (Exception exc)
					{
						ErrMsg.LogUnShownError(string.Format(
								"Нет доступа к каталогу дискового кэша {0}\n\n MESSAGE: {1}\n\n SOURCE: {2}\n\n STACK:{3}\n\n INNER EXCEPTION:{4}"
								, dirName.Name, exc.Message, exc.Source, exc.StackTrace,
								exc.InnerException == null ? "no" : exc.InnerException.Message));
						// something is wrong with this folder...
					}
				}
			}
		}

		/// <summary>
		/// Deletes every file in this store's folder; unlike GetEmptyStore, a failed deletion
		/// throws and ends the loop.
		/// </summary>
		public void Clear()
		{
			DirectoryInfo di = new DirectoryInfo(this.strFolder);
			foreach (FileInfo fi in di.GetFiles())
			{
				fi.Delete();
			}
		}

		static void SetRoot(string _strRoot)
		{
			s_RootPath = _strRoot;
		}
		static string GetRoot()
		{
			return s_RootPath;
		}
		static void SetDaysToLive(int _i)
		{
			s_iDaysToLive = _i;
		}

		public static ITempStore GetStore(string _str, string _extension)
		{
			return new TTempStore(_str, _extension);
		}

		public static ITempStore GetEmptyStore(string _str)
		{
			return TTempStore.GetEmptyStore(_str, null);
		}

		public static ITempStore GetEmptyStore(string _str, string _extension)
		{
			TTempStore ret = new TTempStore(_str, _extension);
			DirectoryInfo di = new DirectoryInfo(ret.GetFolder());
			FileInfo[] rgFis = di.GetFiles();
			// Files that cannot be deleted are skipped silently, so the returned store may not be
			// empty.
			for (int i = 0; i < rgFis.Length; i++)
			{
				try
				{
					rgFis[i].Delete();
				}
				catch
				{
				}
			}
			return ret;
		}

		public static ITempStore GetLegacyStore(string _strRoot)
		{
			return GetLegacyStore(_strRoot, null);
		}

		public static ITempStore GetLegacyStore(string _strRoot, string _strExtention)
		{
			// Unlike the other factories, this one does not create the folder; it returns null
			// when the folder does not exist.
			string strFolder = GetRoot() + _strRoot + @"\";

			if (Directory.Exists(strFolder))
				return new TTempStore(_strRoot, _strExtention);
			return null;
		}

		public static ITempStore GetStore(string _str)
		{
			return new TTempStore(_str, null);
		}
		public static string CreateName(int _iDocumentId, int _iPage, int _iType)
		{
			// Document 12, page 3 and type 1 give TIFIMAGE_12PAGENUM3TYPE1.
			string str = String.Format("TIFIMAGE_{0}PAGENUM{1}TYPE{2}", _iDocumentId, _iPage, _iType);
			return str;
		}
		#endregion public members


		#region ITempStore Members

		public string EnumerationMask
		{
			get
			{
				return m_strMask;
			}
			set
			{
				m_strMask = value;
			}
		}

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			// Because this is an iterator, the file list is read when enumeration starts; files
			// added after that are not seen.
			DirectoryInfo di = new DirectoryInfo(this.GetFolder());
			FileInfo[] rgFi = di.GetFiles();
			foreach (FileInfo f in rgFi)
			{
				yield return f;
			}
		}
		#endregion

		#region IEnumerable<FileInfo> Members

		IEnumerator<FileInfo> IEnumerable<FileInfo>.GetEnumerator()
		{
			DirectoryInfo di = new DirectoryInfo(this.GetFolder());
			FileInfo[] rgFi = di.GetFiles();
			foreach (FileInfo f in rgFi)
			{
				yield return f;
			}
		}
		#endregion


		IEnumerable<FileInfo> ITempStore.GetFiles(string _strMask)
		{
			// Gets a DirectoryInfo for this store's folder through the implicit conversion below.
			DirectoryInfo di = (DirectoryInfo)this;
			FileInfo[] rgFi = di.GetFiles(_strMask);
			foreach (FileInfo f in rgFi)
			{
				yield return f;
			}

		}
		public static implicit operator DirectoryInfo(TTempStore tts)
		{
			// Each conversion returns a new DirectoryInfo for the store's folder.
			return new DirectoryInfo(tts.GetFolder());
		}
		#endregion
	}

}
