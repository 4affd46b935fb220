using System;
using System.IO;
using TELTATRO.CoreKit;

namespace TELTATRO.ReplicatedFileSystemKit {
	/// <summary>
	/// A file system rooted at a folder whose changes made outside the program are watched and reported.
	/// </summary>
	public abstract class RfsFileSystem : FileSystem {
		/// <summary>A file system rooted at root.</summary>
		protected RfsFileSystem(IUrl root) {
			Root = root;
		}

		/// <summary>The root folder.</summary>
		public IUrl Root { get; private set; }

		/// <summary>While above 0, no change is reported.</summary>
		public int DisableWatching { get; set; }

		/// <summary>While above 0, <see cref="FileSetEvent"/> is not raised.</summary>
		public int DisableFileSetEvents { get; set; }

		/// <summary>Raised (on a worker thread) for each change seen below a watched folder.</summary>
		public event Action<FileSystemEventArgs> FileSystemChangedOutside;

		/// <summary>Raised (on a worker thread) when a file or folder is created, deleted or renamed below a watched folder.</summary>
		public event Action<FileSystemEventArgs> FileSetEvent;

		/// <summary>Starts reporting the changes in folder (and its sub folders when recursive).</summary>
		public abstract void StartWatchingRoot(IUrl folder, bool recursive);

		/// <summary>Stops reporting the changes in folder.</summary>
		public abstract void StopWatchingRoot(IUrl folder);

		/// <summary>Reports a change seen in the file system.</summary>
		protected void OnChanged(FileSystemEventArgs e) {
			if (DisableWatching > 0)
				return;
			Action<FileSystemEventArgs> changed = FileSystemChangedOutside;
			if (changed != null)
				changed(e);
			Action<FileSystemEventArgs> set = FileSetEvent;
			if (set != null && DisableFileSetEvents <= 0 && e.ChangeType != WatcherChangeTypes.Changed)
				set(e);
		}
	}
}
