using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;

namespace TELTATRO.CoreKit {
	/// <summary>
	/// File and folder operations on urls, and folder walks with filters.
	/// </summary>
	public class FileSystem {
		/// <summary>The extension of a file's property file ("image.png.props").</summary>
		public const string PropertyFileExtension = "props";

		private string mExcludeFilter;

		/// <summary>The shared instance.</summary>
		public static FileSystem Shared { get; } = new FileSystem();

		/// <summary>When set, a walk keeps (and enters) only the urls it accepts.</summary>
		public Func<IUrl, bool> Evaluator { get; set; }

		/// <summary>Folders a walk skips.</summary>
		public UrlList ExcludeFolders { get; } = new UrlList();

		/// <summary>Sets the ';'-separated name patterns a walk skips (none when null).</summary>
		public void SetExcludeFilter2(string patterns = null) {
			mExcludeFilter = patterns;
		}

		#region Walks
		/// <summary>The files directly in folder.</summary>
		public UrlList CollectFiles(IUrl folder) {
			return CollectFiles(folder, null, FileTreeOperation.SingleLevel);
		}

		/// <summary>The files in folder.</summary>
		public UrlList CollectFiles(IUrl folder, FileTreeOperation operation) {
			return CollectFiles(folder, null, operation);
		}

		/// <summary>The files in folder whose names match patterns (all when null).</summary>
		public UrlList CollectFiles(IUrl folder, string patterns, FileTreeOperation operation = FileTreeOperation.Recursive) {
			var results = new UrlList();
			Collect(folder, results, patterns, operation == FileTreeOperation.Recursive, false);
			return results;
		}

		/// <summary>Adds the files in folder and its sub folders whose names match patterns to results.</summary>
		public void CollectFiles(IUrl folder, UrlList results, string patterns) {
			Collect(folder, results, patterns, true, false);
		}

		/// <summary>The folders directly in folder.</summary>
		public UrlList CollectFolders(IUrl folder) {
			return CollectFolders(folder, null, FileTreeOperation.SingleLevel);
		}

		/// <summary>The folders in folder whose names match patterns (all when null).</summary>
		public UrlList CollectFolders(IUrl folder, string patterns, FileTreeOperation operation = FileTreeOperation.Recursive) {
			var results = new UrlList();
			Collect(folder, results, patterns, operation == FileTreeOperation.Recursive, true);
			return results;
		}

		private void Collect(IUrl folder, UrlList results, string patterns, bool recurse, bool folders) {
			string path = folder.ToFileSystemPath();
			if (!Directory.Exists(path)) return;
			if (!folders) {
				foreach (string name in Names(Directory.GetFiles(path))) {
					var url = (Url)folder.AddFile(name);
					if (!IsSkipped(url) && Url.MatchesPatterns(name, patterns)) results.Add(url);
				}
			}
			foreach (string name in Names(Directory.GetDirectories(path))) {
				var url = (Url)folder.AddFolder(name);
				if (IsSkipped(url)) continue;
				if (folders && Url.MatchesPatterns(name, patterns)) results.Add(url);
				if (recurse) Collect(url, results, patterns, true, folders);
			}
		}

		private static string[] Names(string[] paths) {
			string[] names = paths.Select(Path.GetFileName).ToArray();
			Array.Sort(names, StringComparer.OrdinalIgnoreCase);
			return names;
		}

		private bool IsSkipped(Url url) {
			return (!string.IsNullOrEmpty(mExcludeFilter) && Url.MatchesPatterns(url.Name, mExcludeFilter))
				|| (url.IsFolderPath && ExcludeFolders.Any(f => f.EqualsNormalizedPlain(url)))
				|| (Evaluator != null && !Evaluator(url));
		}
		#endregion

		#region Queries
		/// <summary>Whether a file or folder exists.</summary>
		public bool DoesExist(IUrl url) {
			return url.DoesExist();
		}

		/// <summary>Whether the folder exists.</summary>
		public bool DoesDirectoryExist(IUrl url) {
			return url.DoesDirectoryExist();
		}

		/// <summary>Whether url is an existing folder.</summary>
		public bool IsFolder(IUrl url) {
			return url.DoesDirectoryExist();
		}

		/// <summary>Whether the file is read-only.</summary>
		public bool IsReadOnly(IUrl url) {
			string path = url.ToFileSystemPath();
			return File.Exists(path) && (File.GetAttributes(path) & FileAttributes.ReadOnly) != 0;
		}

		/// <summary>The file's last write time.</summary>
		public DateTime GetLastWriteDate(IUrl url) {
			return File.GetLastWriteTime(url.ToFileSystemPath());
		}

		/// <summary>The property file that goes with file.</summary>
		public IUrl GetFilePropertyFile(IUrl file) {
			return file.AddExtension(PropertyFileExtension);
		}
		#endregion

		#region Changes
		/// <summary>Creates the folder and its parents.</summary>
		public void CreateDirectory(IUrl folder) {
			Directory.CreateDirectory(folder.ToFileSystemPath());
		}

		/// <summary>Sets or clears the file's read-only attribute.</summary>
		public void SetReadOnly(IUrl url, bool readOnly) {
			string path = url.ToFileSystemPath();
			FileAttributes attributes = File.GetAttributes(path);
			File.SetAttributes(path, readOnly ? attributes | FileAttributes.ReadOnly : attributes & ~FileAttributes.ReadOnly);
		}

		/// <summary>Copies a file, creating the destination folder and replacing an existing destination.</summary>
		public void CopyFile(IUrl source, IUrl target, DeleteOldAction deleteOld = DeleteOldAction.Yes, ReadOnlyAction readOnly = ReadOnlyAction.ClearAttributes) {
			string path = target.ToFileSystemPath();
			if (File.Exists(path)) {
				if (readOnly == ReadOnlyAction.ClearAttributes) SetReadOnly(target, false);
				if (deleteOld == DeleteOldAction.Yes) File.Delete(path);
			}
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.Copy(source.ToFileSystemPath(), path, true);
			if (readOnly == ReadOnlyAction.NoCopyReadOnly) SetReadOnly(target, false);
		}

		/// <summary>CopyFile that reports failure instead of throwing.</summary>
		public bool TryCopyFile(IUrl source, IUrl target, DeleteOldAction deleteOld = DeleteOldAction.Yes, ReadOnlyAction readOnly = ReadOnlyAction.ClearAttributes) {
			try {
				CopyFile(source, target, deleteOld, readOnly);
				return true;
			} catch (Exception) {
				return false;
			}
		}

		/// <summary>Copies file into folder under its own name.</summary>
		public void CopyFileToFolder(IUrl file, IUrl folder) {
			CopyFile(file, folder.AddFile(file.Name));
		}

		/// <summary>Copies the files in source (matching includePatterns, not excludePatterns) to the same places below target.</summary>
		public bool TryCopyContents(FileCopy fileCopy, IUrl source, IUrl target, string includePatterns, string excludePatterns,
			FileTreeOperation operation, FolderCopy folderCopy, ReadOnlyAction readOnly, PostCopyAction postCopy) {
			try {
				CreateDirectory(target);
				foreach (Url file in CollectFiles(source, includePatterns, operation)) {
					if (string.IsNullOrEmpty(excludePatterns) || !Url.MatchesPatterns(file.Name, excludePatterns))
						CopyFile(file, file.ToReplacedPrefix(source, target), DeleteOldAction.Yes, readOnly);
				}
				return true;
			} catch (Exception) {
				return false;
			}
		}

		/// <summary>Moves a file, replacing an existing destination.</summary>
		public void MoveFile(IUrl source, IUrl target) {
			string path = target.ToFileSystemPath();
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			if (File.Exists(path)) File.Delete(path);
			File.Move(source.ToFileSystemPath(), path);
		}

		/// <summary>Writes data to the file, creating its folder.</summary>
		public void WriteToDisk(MemoryStream data, IUrl url) {
			string path = url.ToFileSystemPath();
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, data.ToArray());
		}

		/// <summary>WriteToDisk that reports failure instead of throwing.</summary>
		public bool TryWriteToDisk(MemoryStream data, IUrl url) {
			try {
				WriteToDisk(data, url);
				return true;
			} catch (Exception) {
				return false;
			}
		}

		/// <summary>Deletes a file or a folder with its contents.</summary>
		public void Delete(IUrl url) {
			if (url.DoesDirectoryExist()) DeleteFolder(url);
			else DeleteFile(url);
		}

		/// <summary>Deletes a file; force deletes a read-only one too.</summary>
		public void DeleteFile(IUrl url, bool force = false) {
			if (!url.DoesFileExist()) return;
			if (force) SetReadOnly(url, false);
			File.Delete(url.ToFileSystemPath());
		}

		/// <summary>DeleteFile that reports failure instead of throwing.</summary>
		public bool TryDeleteFile(IUrl url, bool force = false) {
			try {
				DeleteFile(url, force);
				return true;
			} catch (Exception) {
				return false;
			}
		}

		/// <summary>Deletes a folder with its contents; force deletes read-only files too.</summary>
		public void DeleteFolder(IUrl folder, bool force = false) {
			string path = folder.ToFileSystemPath();
			if (!Directory.Exists(path)) return;
			if (force) {
				foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
					File.SetAttributes(file, FileAttributes.Normal);
			}
			Directory.Delete(path, true);
		}

		/// <summary>DeleteFolder that reports failure instead of throwing.</summary>
		public bool TryDeleteFolder(IUrl folder) {
			try {
				DeleteFolder(folder);
				return true;
			} catch (Exception) {
				return false;
			}
		}

		/// <summary>Moves a file or folder to the user's trash (freedesktop.org layout).</summary>
		public void Recycle(IUrl url) {
			string path = url.ToFileSystemPath().TrimEnd(Path.DirectorySeparatorChar);
			string data = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
			string trash = Path.Combine(string.IsNullOrEmpty(data) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share") : data, "Trash");
			string name = Path.GetFileName(path);
			string target = Path.Combine(trash, "files", name);
			for (int i = 2; File.Exists(target) || Directory.Exists(target); i++)
				target = Path.Combine(trash, "files", name + "." + i);
			Directory.CreateDirectory(Path.Combine(trash, "files"));
			Directory.CreateDirectory(Path.Combine(trash, "info"));
			File.WriteAllText(Path.Combine(trash, "info", Path.GetFileName(target) + ".trashinfo"),
				"[Trash Info]\nPath=" + Uri.EscapeUriString(path) + "\nDeletionDate=" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "\n");
			if (Directory.Exists(path)) Directory.Move(path, target);
			else File.Move(path, target);
		}
		#endregion

		#region Shell and packages
		/// <summary>Hands the file or folder to the desktop with verb ("default" opens it).</summary>
		public void SendFile(string verb, IUrl url) {
			try {
				Process.Start(new ProcessStartInfo(url.ToFileSystemPath()) { UseShellExecute = true, Verb = verb == "default" ? "" : verb });
			} catch (System.ComponentModel.Win32Exception ex) {
				Trace.TraceWarning("No program opens {0}: {1}", url.ToFileSystemPath(), ex.Message); // a desktop without a file opener (xdg-open)
			}
		}

		/// <summary>Opens a zip package for reading.</summary>
		public IFilePackage OpenReadOnlyPackage(IUrl url) {
			return new ZipPackage(url.ToFileSystemPath());
		}

		private class ZipPackage : IFilePackage {
			private readonly ZipFile mZip;

			public ZipPackage(string path) {
				mZip = new ZipFile(path);
			}

			public void Unpack(IUrl folder) {
				string root = Path.GetFullPath(folder.ToFileSystemPath()).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
				foreach (ZipEntry entry in mZip) {
					string path = Path.GetFullPath(Path.Combine(root, entry.Name));
					if (!path.StartsWith(root, StringComparison.Ordinal)) continue;
					if (entry.IsDirectory) {
						Directory.CreateDirectory(path);
						continue;
					}
					Directory.CreateDirectory(Path.GetDirectoryName(path));
					using (Stream input = mZip.GetInputStream(entry))
					using (FileStream output = File.Create(path))
						input.CopyTo(output);
				}
			}

			public void Dispose() {
				mZip.Close();
			}
		}
		#endregion
	}
}
