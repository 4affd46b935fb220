/*
 * Splits a url or path into a lowercased scheme (null for a relative path, "file" for a rooted
 * one), a '/'-separated path and an optional fragment, and builds every derived url from those
 * three fields. Local schemes are turned into real folders only by Resolved, so comparing,
 * hashing, relativizing and existence tests all run through it, while the path stays in its
 * unresolved form for ToString. Derive and Append copy the scheme into a fresh normalized url.
 * Tag, OpenAs and KnownFolder are carried only by the copy constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace TELTATRO.CoreKit {
	/// <summary>
	/// A url over a file-system path (kept with '/' separators), a relative path,
	/// or a scheme: file:, resources: (beside the exe), documents:, app: (the exe's folder), or any other (kept as text).
	/// </summary>
	public class Url : IUrl {
		/// <summary>
		/// Paths compare case-insensitively where the directory separator is '\\' and ordinally
		/// elsewhere; every comparison and GetHashCode use this, which keeps Equals and hashing
		/// consistent.
		/// </summary>
		private static readonly StringComparison smComparison = Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
		/// <summary>
		/// The scheme needs at least two characters, so "C:/x" is not a scheme but a drive path
		/// that IsRooted then treats as a file.
		/// </summary>
		private static readonly Regex smScheme = new Regex("^([A-Za-z][A-Za-z0-9+.-]+):");

		private string mScheme;   // null for a relative path
		private string mPath = "";
		/// <summary>
		/// Only set when a local-scheme url is parsed; Derive leaves it null, so most derived urls
		/// drop the fragment.
		/// </summary>
		private string mFragment;

		#region Construction
		/// <summary>
		/// Used by Derive and ToRelative to fill the fields directly without parsing.
		/// </summary>
		private Url() { }

		/// <summary>Parses a url or a file-system path.</summary>
		public Url(string urlOrPath) {
			Parse(urlOrPath ?? "");
		}

		/// <summary>Copies url, with its Tag and OpenAs.</summary>
		public Url(IUrl url) {
			// A foreign IUrl is reparsed from its text by As, so its KnownFolder is always false.
			CopyFrom(As(url));
			Tag = url.Tag;
			OpenAs = url.OpenAs;
			KnownFolder = As(url).KnownFolder;
		}

		/// <summary>The relative path (or absolute url) relativePath, taken from folder.</summary>
		public Url(IUrl folder, string relativePath) {
			relativePath = relativePath ?? "";
			// An absolute url or rooted path ignores folder; anything else is appended to folder's
			// path and normalized.
			if (smScheme.IsMatch(relativePath) || IsRooted(relativePath))
				Parse(relativePath);
			else
				CopyFrom(As(folder).Append(relativePath));
		}

		/// <summary>The relative (or absolute) url relative, taken from folder.</summary>
		public Url(IUrl folder, IUrl relative) : this(folder, relative.ToString()) { }

		/// <summary>The file name.extension in folder.</summary>
		public Url(IUrl folder, string name, string extension)
			: this(folder, string.IsNullOrEmpty(extension) ? name : name + "." + extension) { }

		/// <summary>The file (or relative path) name in the folder path folder.</summary>
		public Url(string folder, string name) : this(new Url(folder), name) { }

		/// <summary>The folder url of a special folder (the home folder when the system has none).</summary>
		public Url(Environment.SpecialFolder folder) : this(SpecialFolderPath(folder) + "/") { }

		private void Parse(string text) {
			Match m = smScheme.Match(text);
			// Without a scheme the '#' is not split off and stays part of the path.
			if (!m.Success) {
				mScheme = IsRooted(text) ? "file" : null;
				mPath = Normalize(text.Replace('\\', '/'));
				return;
			}
			mScheme = m.Groups[1].Value.ToLowerInvariant();
			string rest = text.Substring(m.Length);
			// Non-local schemes keep the rest verbatim: no fragment split, no normalizing.
			if (!IsLocalFile) {
				mPath = rest;
				return;
			}
			int hash = rest.IndexOf('#');
			if (hash >= 0) {
				mFragment = rest.Substring(hash + 1);
				rest = rest.Substring(0, hash);
			}
			rest = rest.Replace('\\', '/');
			if (mScheme != "file") {
				rest = rest.TrimStart('/');
			} else {
				rest = Uri.UnescapeDataString(rest);
				if (rest.StartsWith("//")) {
					int slash = rest.IndexOf('/', 2);
					string host = slash < 0 ? rest.Substring(2) : rest.Substring(2, slash - 2);
					rest = slash < 0 ? "/" : rest.Substring(slash);
					if (host.Length > 0 && host != "localhost") rest = "//" + host + rest;
				}
				if (Regex.IsMatch(rest, "^/+[A-Za-z]:")) rest = rest.TrimStart('/');
				else if (rest.StartsWith("///")) rest = "//" + rest.TrimStart('/');
			}
			mPath = Normalize(rest);
		}

		private void CopyFrom(Url url) {
			mScheme = url.mScheme;
			mPath = url.mPath;
			mFragment = url.mFragment;
		}

		private Url Derive(string path) {
			return new Url { mScheme = mScheme, mPath = path };
		}

		private Url Append(string relativePath) {
			// The separator is added only when missing, so "a/b" plus "c" gives "a/b/c", and ".."
			// in relativePath climbs through Normalize.
			string folder = mPath.Length == 0 || mPath.EndsWith("/") ? mPath : mPath + "/";
			return Derive(Normalize(folder + relativePath.Replace('\\', '/')));
		}

		private Url WithName(string name) {
			Url url = Derive(mPath);
			url.Name = name;
			return url;
		}

		private static Url As(IUrl url) {
			// A non-Url IUrl is rebuilt from its text, without its Tag or OpenAs.
			return url as Url ?? new Url(url.ToString());
		}

		private static bool IsRooted(string text) {
			return text.StartsWith("/") || text.StartsWith("\\") || Regex.IsMatch(text, "^[A-Za-z]:");
		}

		private static string Normalize(string path) {
			// Up to two leading slashes survive, keeping "//host/share". ".." removes the previous
			// segment, and is kept only on a relative path, so "a/../../b/" gives "../b/" while
			// "/.." gives "/".
			int lead = path.Length - path.TrimStart('/').Length;
			var parts = new List<string>();
			foreach (string s in path.Substring(lead).Split('/')) {
				if (s.Length == 0 || s == ".") continue;
				if (s == ".." && parts.Count > 0 && parts[parts.Count - 1] != "..") parts.RemoveAt(parts.Count - 1);
				else if (s != ".." || lead == 0) parts.Add(s);
			}
			string result = new string('/', Math.Min(lead, 2)) + string.Join("/", parts);
			return path.EndsWith("/") && parts.Count > 0 ? result + "/" : result;
		}

		private static string SpecialFolderPath(Environment.SpecialFolder folder) {
			string path = Environment.GetFolderPath(folder);
			// GetFolderPath returns an empty string for a folder the system lacks; the user
			// profile then stands in.
			return path.Length > 0 ? path : Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
		}
		#endregion

		#region Static helpers
		/// <summary>The user's Documents folder.</summary>
		public static IUrl UserDocumentsPath {
			get { return new Url(Environment.SpecialFolder.MyDocuments); }
		}

		/// <summary>The company's folder in the user's application data (created if missing).</summary>
		public static IUrl CompanyUserApplicationDataPath {
			get {
				IUrl url = new Url(Environment.SpecialFolder.ApplicationData).AddFolder("TorbeTra");
				// Runs on every read; CreateDirectory does nothing when the folder exists.
				Directory.CreateDirectory(url.ToFileSystemPath());
				return url;
			}
		}

		/// <summary>A url whose Tag holds a display title.</summary>
		public static Url CreateWithTitle(string url, string title) {
			return new Url(url) { Tag = title };
		}

		/// <summary>A new, not yet existing file in the temporary folder.</summary>
		public static Url GenerateTemporary(string extension) {
			// The file itself is not created, only a 32-hex-digit GUID name.
			return new Url(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "." + extension));
		}

		/// <summary>Creates a new folder in the temporary folder.</summary>
		public static Url GenerateTemporaryDirectory(string prefix = "") {
			string path = Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return new Url(path + "/");
		}

		/// <summary>Turns "a;b" into the pattern list "*.a;*.b".</summary>
		public static string ExtensionListToPatternList(string extensionList) {
			// Blanks, leading '*' and '.' and empty entries are dropped, so " *.txt; .doc;;" gives
			// "*.txt;*.doc".
			return string.Join(";", (extensionList ?? "").Split(';').Select(e => e.Trim().TrimStart('*').TrimStart('.')).Where(e => e.Length > 0).Select(e => "*." + e));
		}

		internal static bool MatchesPatterns(string name, string patterns) {
			// An empty pattern list matches every name.
			if (string.IsNullOrEmpty(patterns)) return true;
			foreach (string pattern in patterns.Split(';').Select(p => p.Trim()).Where(p => p.Length > 0)) {
				if (pattern == "*" || pattern == "*.*") return true;
				// Each pattern becomes an anchored regex with '*' as any run and '?' as one
				// character, matched ignoring case, so "*.d?ta" matches "a.DITA".
				string regex = "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
				if (Regex.IsMatch(name, regex, RegexOptions.IgnoreCase)) return true;
			}
			return false;
		}
		#endregion

		#region Properties
		/// <summary>Any object the caller attached to this url.</summary>
		public object Tag { get; set; }

		/// <summary>How the url should be opened ("text", "html", ...), or null.</summary>
		public string OpenAs { get; set; }

		/// <summary>Marks the url as a folder even without a trailing slash.</summary>
		public bool KnownFolder { get; set; }

		/// <summary>The last path segment; setting it renames that segment.</summary>
		public string Name {
			get {
				// A trailing slash is ignored, so "a/b/" names "b".
				string path = mPath.TrimEnd('/');
				return path.Substring(path.LastIndexOf('/') + 1);
			}
			set {
				string path = mPath.TrimEnd('/');
				// The trailing slash is kept: renaming "a/b/" to "c" gives "a/c/".
				mPath = path.Substring(0, path.LastIndexOf('/') + 1) + value + (mPath.EndsWith("/") && path.Length > 0 ? "/" : "");
			}
		}

		public string NameWithoutExtension {
			get {
				string name = Name;
				// Only the last dot counts: "x.tar.gz" gives "x.tar" here and "gz" as Extension.
				int dot = name.LastIndexOf('.');
				return dot < 0 ? name : name.Substring(0, dot);
			}
		}

		public string Extension {
			get {
				string name = Name;
				int dot = name.LastIndexOf('.');
				return dot < 0 ? "" : name.Substring(dot + 1);
			}
		}

		public string PlainPath {
			get { return Text(false); }
		}

		public string PlainFragment {
			get { return mFragment ?? ""; }
		}

		public bool IsFolderPath {
			// An empty path counts as a folder.
			get { return KnownFolder || mPath.Length == 0 || mPath.EndsWith("/"); }
		}

		public bool IsFileArchive {
			get { return HasExtensionIn("zip;flprjzip"); }
		}

		public bool IsLocalFile {
			get { return mScheme == "file" || mScheme == "resources" || mScheme == "documents" || mScheme == "app"; }
		}

		public bool IsSpecialFolder {
			get {
				string path = Resolved.TrimEnd('/');
				// Compares the resolved path, minus trailing slashes, against the path of every
				// system special folder.
				return IsLocalFile && Enum.GetValues(typeof(Environment.SpecialFolder)).Cast<Environment.SpecialFolder>()
					.Select(Environment.GetFolderPath).Any(f => f.Length > 0 && string.Equals(f.Replace('\\', '/').TrimEnd('/'), path, smComparison));
			}
		}

		public bool IsEmpty {
			get { return ToString().Length == 0; }
		}

		/// <summary>The path with the scheme resolved ('/' separators).</summary>
		private string Resolved {
			get {
				switch (mScheme) {
					// "app:data/x.txt" with the exe in "C:\Prog\" resolves to
					// "C:/Prog/data/x.txt".
					case "resources": return Rooted(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "resources"));
					case "documents": return Rooted(SpecialFolderPath(Environment.SpecialFolder.MyDocuments));
					case "app": return Rooted(AppDomain.CurrentDomain.BaseDirectory);
					case "file": case null: return mPath;
					// Other schemes resolve to their own text.
					default: return mScheme + ":" + mPath;
				}
			}
		}

		private string Rooted(string root) {
			return root.Replace('\\', '/').TrimEnd('/') + "/" + mPath;
		}
		#endregion

		#region Tests
		public bool HasExtensionIn(params string[] extensionLists) {
			string extension = Extension;
			// Entries are cleaned like pattern lists and compared ignoring case; null lists are
			// skipped and an empty extension never matches.
			return extensionLists.Where(l => l != null).SelectMany(l => l.Split(';')).Select(e => e.Trim().TrimStart('*').TrimStart('.'))
				.Any(e => e.Length > 0 && string.Equals(e, extension, StringComparison.OrdinalIgnoreCase));
		}

		public bool DoesFileNameMatchWildCardPatterns(string patterns) {
			return MatchesPatterns(Name, patterns);
		}

		public bool IsPrefixOf(IUrl url) {
			// The added slash stops "/a/b" from being a prefix of "/a/bc"; the same folder counts
			// as its own prefix.
			string folder = Resolved.TrimEnd('/') + "/";
			string path = As(url).Resolved;
			return path.StartsWith(folder, smComparison) || string.Equals(path.TrimEnd('/') + "/", folder, smComparison);
		}

		public bool EqualsNormalizedPlain(IUrl url) {
			// Trailing slashes are ignored and schemes resolved, so "app:x" equals the absolute
			// path it resolves to.
			return url != null && string.Equals(Resolved.TrimEnd('/'), As(url).Resolved.TrimEnd('/'), smComparison);
		}

		public override bool Equals(object obj) {
			var url = obj as IUrl;
			return url != null && EqualsNormalizedPlain(url) && PlainFragment == url.PlainFragment;
		}

		public override int GetHashCode() {
			string key = Resolved.TrimEnd('/');
			// Uppercasing matches the case-insensitive comparison; the fragment is left out, which
			// equal urls still share.
			return (smComparison == StringComparison.Ordinal ? key : key.ToUpperInvariant()).GetHashCode();
		}

		public bool DoesFileExist() {
			return IsLocalFile && File.Exists(ToFileSystemPath());
		}

		public bool DoesDirectoryExist() {
			return IsLocalFile && Directory.Exists(ToFileSystemPath());
		}

		public bool DoesExist() {
			return DoesFileExist() || DoesDirectoryExist();
		}

		public DateTime TryGetLastWriteTime() {
			// DateTime.MinValue stands for a url that is not an existing local file.
			return DoesFileExist() ? File.GetLastWriteTime(ToFileSystemPath()) : DateTime.MinValue;
		}
		#endregion

		#region Conversions
		/// <summary>The url text: a path for plain files, "scheme:path" otherwise.</summary>
		public override string ToString() {
			return Text(true);
		}

		private string Text(bool withFragment) {
			string fragment = withFragment && mFragment != null ? "#" + mFragment : "";
			if (mScheme == null) return mPath + fragment;
			if (mScheme != "file") return mScheme + ":" + mPath + fragment;
			if (fragment.Length == 0) return mPath;
			// '%' is escaped before '#', so reparsing, which unescapes, gives back the same path
			// and splits the fragment at the real '#'.
			return "file://" + (mPath.StartsWith("/") ? "" : "/") + mPath.Replace("%", "%25").Replace("#", "%23") + fragment;
		}

		public string ToFileSystemPath() {
			// Relative paths and local schemes become OS paths; other schemes return their url
			// text.
			return IsLocalFile || mScheme == null ? Resolved.Replace('/', Path.DirectorySeparatorChar) : ToString();
		}

		public string ToUIString() {
			return ToFileSystemPath();
		}

		public string ToNoScheme() {
			// For local schemes this is the unresolved path under the scheme's root.
			return mPath + (mFragment != null ? "#" + mFragment : "");
		}

		public Uri ToSystemUri() {
			if (mScheme == null) return new Uri(mPath, UriKind.Relative);
			return new Uri(IsLocalFile ? ToFileSystemPath() : ToString(), UriKind.Absolute);
		}

		public Url ToUrl() {
			return Clone();
		}

		/// <summary>A copy of this url, with its Tag and OpenAs.</summary>
		public Url Clone() {
			return new Url(this);
		}

		IUrl IUrl.Clone() {
			return Clone();
		}

		public string GetFileName() {
			return Name;
		}

		public string GetFileNameAndExtension() {
			return Name;
		}
		#endregion

		#region Changing this url
		/// <summary>Renames the last path segment.</summary>
		public void SetFileName(string name) {
			Name = name;
		}

		/// <summary>Appends a file (or relative path) name, treating this url as a folder.</summary>
		public void AppendFile(string name) {
			// Only the path changes; the scheme and fragment stay.
			mPath = Append(name).mPath;
		}

		/// <summary>Appends a sub folder name, treating this url as a folder.</summary>
		public void AppendFolder(string name) {
			mPath = Append(name + "/").mPath;
		}
		#endregion

		#region Derived urls
		public IUrl ToFolder() {
			// A folder url returns this same instance; otherwise the path up to its last '/' is
			// kept, so "a.txt" gives the empty relative folder.
			return IsFolderPath ? this : Derive(mPath.Substring(0, mPath.LastIndexOf('/') + 1));
		}

		public IUrl AddFolder(string name) {
			return Append(name + "/");
		}

		public IUrl AddFile(string name) {
			return Append(name);
		}

		public IUrl AddFileEscaped(string name) {
			// Characters the platform forbids in file names, plus '\\' and ':', become '_'.
			return Append(new string(name.Select(c => Path.GetInvalidFileNameChars().Contains(c) || c == '\\' || c == ':' ? '_' : c).ToArray()));
		}

		public IUrl AddExtension(string extension) {
			return WithName(Name + "." + extension);
		}

		public IUrl RemoveExtension() {
			return WithName(NameWithoutExtension);
		}

		public IUrl ToExtension(string extension) {
			// An empty extension just removes the old one; "a.txt" with "md" gives "a.md".
			return WithName(string.IsNullOrEmpty(extension) ? NameWithoutExtension : NameWithoutExtension + "." + extension);
		}

		public IUrl ToRelative(IUrl baseFolder) {
			string[] from = As(baseFolder).Resolved.TrimEnd('/').Split('/');
			string[] to = Resolved.TrimEnd('/').Split('/');
			// Base "/a/b/" and this "/a/c/d.txt" split into ["","a","b"] and ["","a","c","d.txt"],
			// share 2 segments, and give "../c/d.txt".
			int common = 0;
			while (common < from.Length && common < to.Length && string.Equals(from[common], to[common], smComparison)) common++;
			// With nothing in common, or one side relative and the other not, a copy of this url
			// comes back instead.
			if (common == 0 || (mScheme == null) != (As(baseFolder).mScheme == null)) return Clone();
			string path = string.Join("/", Enumerable.Repeat("..", from.Length - common).Concat(to.Skip(common)));
			// The result is scheme-less and keeps the fragment and this url's trailing slash.
			return new Url { mPath = path.Length > 0 && mPath.EndsWith("/") ? path + "/" : path, mFragment = mFragment };
		}

		public string ToRelativeFileName(IUrl folder) {
			return ToRelative(folder).ToExtension("").ToString();
		}

		public string[] ToRelativeSegments(IUrl baseOrNull) {
			string path = baseOrNull == null ? mPath : As(ToRelative(baseOrNull)).mPath;
			return path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
		}

		public IUrl ToRootFrom(IUrl root) {
			// The relative path is made rooted, such as "/c/d.txt" for the example in ToRelative.
			return new Url("/" + As(ToRelative(root)).mPath);
		}

		public IUrl ToReplacedPrefix(IUrl oldPrefix, IUrl newPrefix) {
			if (!oldPrefix.IsPrefixOf(this)) return Clone();
			// For old prefix "/a/", new "/x/" and this "/a/c/d", the relative "c/d" is appended to
			// give "/x/c/d"; the fragment is copied after, since Append drops it.
			Url url = As(newPrefix).Append(As(ToRelative(oldPrefix)).mPath);
			url.mFragment = mFragment;
			return url;
		}
		#endregion
	}
}
