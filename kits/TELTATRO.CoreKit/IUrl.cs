using System;

namespace TELTATRO.CoreKit {
	/// <summary>
	/// A location: a file-system path, a relative path, or a url with a scheme
	/// (file:, resources:, documents:, app:, http: ...). Folder urls end with a slash.
	/// </summary>
	public interface IUrl {
		#region Parts
		/// <summary>The last path segment (file or folder name, with its extension).</summary>
		string Name { get; }
		/// <summary>The name without its last extension.</summary>
		string NameWithoutExtension { get; }
		/// <summary>The last extension of the name, without the dot ("" if none).</summary>
		string Extension { get; }
		/// <summary>Any object the caller attached to this url.</summary>
		object Tag { get; }
		/// <summary>How the url should be opened ("text", "html", ...), or null.</summary>
		string OpenAs { get; }
		/// <summary>The url text without its fragment.</summary>
		string PlainPath { get; }
		/// <summary>The fragment (after '#'), or "".</summary>
		string PlainFragment { get; }
		#endregion

		#region Tests
		/// <summary>Whether the url names a folder.</summary>
		bool IsFolderPath { get; }
		/// <summary>Whether the url names a zip package.</summary>
		bool IsFileArchive { get; }
		/// <summary>Whether the url maps to the local file system.</summary>
		bool IsLocalFile { get; }
		/// <summary>Whether the url is one of the system's special folders.</summary>
		bool IsSpecialFolder { get; }
		/// <summary>Whether the url text is empty.</summary>
		bool IsEmpty { get; }
		/// <summary>Whether the extension is in one of the ';'-separated lists.</summary>
		bool HasExtensionIn(params string[] extensionLists);
		/// <summary>Whether the name matches one of the ';'-separated wildcard patterns (null matches all).</summary>
		bool DoesFileNameMatchWildCardPatterns(string patterns);
		/// <summary>Whether url lies in (or is) this folder.</summary>
		bool IsPrefixOf(IUrl url);
		/// <summary>Equality of the resolved paths, ignoring fragment and trailing slash.</summary>
		bool EqualsNormalizedPlain(IUrl url);
		/// <summary>Whether the file exists.</summary>
		bool DoesFileExist();
		/// <summary>Whether the folder exists.</summary>
		bool DoesDirectoryExist();
		/// <summary>Whether a file or folder exists.</summary>
		bool DoesExist();
		/// <summary>The file's last write time, or DateTime.MinValue.</summary>
		DateTime TryGetLastWriteTime();
		#endregion

		#region Conversions
		/// <summary>The path in the file system's form.</summary>
		string ToFileSystemPath();
		/// <summary>The url as shown to the user.</summary>
		string ToUIString();
		/// <summary>The url text without its scheme.</summary>
		string ToNoScheme();
		/// <summary>The url as a System.Uri.</summary>
		Uri ToSystemUri();
		/// <summary>A Url copy of this url.</summary>
		Url ToUrl();
		/// <summary>A copy of this url.</summary>
		IUrl Clone();
		/// <summary>The file's name with its extension.</summary>
		string GetFileName();
		/// <summary>The file's name with its extension.</summary>
		string GetFileNameAndExtension();
		#endregion

		#region Derived urls
		/// <summary>The folder holding a file; a folder url returns itself.</summary>
		IUrl ToFolder();
		/// <summary>The sub folder name of this folder.</summary>
		IUrl AddFolder(string name);
		/// <summary>The file (or relative path) name in this folder.</summary>
		IUrl AddFile(string name);
		/// <summary>The file name in this folder, with characters a file name can't hold replaced.</summary>
		IUrl AddFileEscaped(string name);
		/// <summary>The url with ".extension" appended to the name.</summary>
		IUrl AddExtension(string extension);
		/// <summary>The url without its last extension.</summary>
		IUrl RemoveExtension();
		/// <summary>The url with its last extension replaced ("" removes it).</summary>
		IUrl ToExtension(string extension);
		/// <summary>The url relative to baseFolder (with ".." where needed).</summary>
		IUrl ToRelative(IUrl baseFolder);
		/// <summary>The path relative to folder, without extension.</summary>
		string ToRelativeFileName(IUrl folder);
		/// <summary>The path segments, relative to baseOrNull when given.</summary>
		string[] ToRelativeSegments(IUrl baseOrNull);
		/// <summary>The url as a rooted path ("/a/b") below root.</summary>
		IUrl ToRootFrom(IUrl root);
		/// <summary>The url moved from below oldPrefix to below newPrefix.</summary>
		IUrl ToReplacedPrefix(IUrl oldPrefix, IUrl newPrefix);
		#endregion
	}
}
