/*
 * Holds one update version's metadata and its copy, modify and delete file lists, and works out
 * which subdirectories and root-level target files the copy and modify lists touch. Each
 * parameterless method makes a new list and runs its generic helper on the copy files, then the
 * modify files, so both add to the same result.
 */
using System;
using System.Collections.Generic;

namespace UpdateChecker
{
	public class VersionInfo
	{
		public VersionInfo()
		{
		}

		public VersionInfo(string downloadBaseUrl, int versionCode, string versionName, List<string> profileList, List<string> versionMsgList)
		{
			this.DownloadBaseUrl = downloadBaseUrl;
			this.VersionCode = versionCode;
			this.VersionName = versionName;
			this.Profile = profileList;
			this.VersionMsg = versionMsgList;
		}

		/// <summary>
		/// Adds the subdirectory of each non-null entry when it is non-empty, keeping duplicates. A
		/// null or empty list adds nothing, and the method always returns 0.
		/// </summary>
		public int GetSubDirectory<T>(List<T> fileList, List<string> outStrList) where T : BaseFileInfo
		{
			if (fileList != null)
			{
				if (fileList.Count > 0)
				{
					int i = 0;
					while (i < fileList.Count)
					{
						if (fileList[i] != null)
						{
							string subDirectory = fileList[i].GetSubDirectory();
							if (subDirectory != null && subDirectory.Length != 0)
							{
								outStrList.Add(subDirectory);
							}
						}
						i++;
					}
				}
			}
			return 0;
		}

		public List<string> GetSubDirectory()
		{
			List<string> list = new List<string>();
			this.GetSubDirectory<CopyFileInfo>(this.CopyFiles, list);
			this.GetSubDirectory<ModifyFileInfo>(this.ModifyFiles, list);
			return list;
		}

		public int GetRootFile<T>(List<T> fileList, List<string> outStrList) where T : BaseFileInfo
		{
			if (fileList != null)
			{
				if (fileList.Count > 0)
				{
					int i = 0;
					while (i < fileList.Count)
					{
						if (fileList[i] != null)
						{
							string subDirectory = fileList[i].GetSubDirectory();
							if (subDirectory == null || subDirectory.Length <= 0)
							{
								string targetFilename = fileList[i].GetTargetFilename();
								if (targetFilename != null && targetFilename.Length > 0)
								{
									outStrList.Add(targetFilename);
								}
							}
						}
						i++;
					}
					return 0;
				}
			}
			// This runs only when the list is null or empty, so GetRootFile() adds MainExe twice
			// if both lists are missing.
			outStrList.Add(this.MainExe);
			return 0;
		}

		public List<string> GetRootFile()
		{
			List<string> list = new List<string>();
			this.GetRootFile<CopyFileInfo>(this.CopyFiles, list);
			this.GetRootFile<ModifyFileInfo>(this.ModifyFiles, list);
			return list;
		}

		public string MainExe;

		public string DownloadBaseUrl;

		public int VersionCode;

		public string VersionName;

		public List<string> VersionMsg;

		public List<string> Profile;

		public List<CopyFileInfo> CopyFiles;

		public List<ModifyFileInfo> ModifyFiles;

		/// <summary>
		/// DeleteFiles is used by neither derived list.
		/// </summary>
		public List<DeleteFileInfo> DeleteFiles;
	}
}
