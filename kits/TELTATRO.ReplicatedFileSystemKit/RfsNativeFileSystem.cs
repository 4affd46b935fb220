using System.Collections.Generic;
using System.IO;
using TELTATRO.CoreKit;

namespace TELTATRO.ReplicatedFileSystemKit {
	/// <summary>
	/// An <see cref="RfsFileSystem"/> on the local disk, watched through FileSystemWatcher.
	/// </summary>
	public class RfsNativeFileSystem : RfsFileSystem {
		readonly Dictionary<string, FileSystemWatcher> mWatchers = new Dictionary<string, FileSystemWatcher>();

		/// <summary>A file system rooted at root.</summary>
		public RfsNativeFileSystem(IUrl root) : base(root) {
		}

		/// <summary>Starts watching folder with a FileSystemWatcher.</summary>
		public override void StartWatchingRoot(IUrl folder, bool recursive) {
			string path = folder.ToFileSystemPath();
			if (mWatchers.ContainsKey(path) || !Directory.Exists(path))
				return;
			FileSystemWatcher w = new FileSystemWatcher(path);
			w.IncludeSubdirectories = recursive;
			w.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite | NotifyFilters.Size;
			w.Changed += (s, e) => OnChanged(e);
			w.Created += (s, e) => OnChanged(e);
			w.Deleted += (s, e) => OnChanged(e);
			w.Renamed += (s, e) => OnChanged(e);
			w.EnableRaisingEvents = true;
			mWatchers[path] = w;
		}

		/// <summary>Stops and drops the watcher of folder.</summary>
		public override void StopWatchingRoot(IUrl folder) {
			string path = folder.ToFileSystemPath();
			FileSystemWatcher w;
			if (!mWatchers.TryGetValue(path, out w))
				return;
			w.Dispose();
			mWatchers.Remove(path);
		}
	}
}
