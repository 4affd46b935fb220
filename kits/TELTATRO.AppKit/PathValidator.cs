using System.IO;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// Checks a path typed by the user and tells the user what is wrong with it.
	/// </summary>
	public class PathValidator {
		readonly string mPrettyName;
		readonly bool mAllowEmpty;

		/// <summary>A validator for the field named prettyName; allowEmpty accepts an empty path.</summary>
		public PathValidator(string prettyName, bool allowEmpty) {
			mPrettyName = prettyName;
			mAllowEmpty = allowEmpty;
		}

		/// <summary>Whether the path must name an existing file.</summary>
		public bool CheckExistFile { get; set; }

		/// <summary>Whether the path must be absolute.</summary>
		public bool CheckAbsolute { get; set; }

		/// <summary>Whether the text is a file name rather than a path.</summary>
		public bool IsFileName { get; set; }

		/// <summary>The message shown when the file does not exist; null for the standard one.</summary>
		public string Message { get; set; }

		/// <summary>Whether path passes the checks; when not, the user is told why.</summary>
		public bool TryValidateWithUI(string path) {
			string error = Validate(path ?? "");
			if (error != null)
				UA.ReportException(error);
			return error == null;
		}

		string Validate(string path) {
			if (path.Trim().Length == 0)
				return mAllowEmpty ? null : string.Format("{0}: please enter a value.", mPrettyName);
			char[] invalid = IsFileName ? Path.GetInvalidFileNameChars() : Path.GetInvalidPathChars();
			if (path.IndexOfAny(invalid) >= 0 || (IsFileName && (path == "." || path == "..")))
				return string.Format("{0}: \"{1}\" is not a valid {2}.", mPrettyName, path, IsFileName ? "name" : "path");
			if (CheckAbsolute && !Path.IsPathRooted(new Url(path).ToFileSystemPath()))
				return string.Format("{0}: \"{1}\" is not a full path.", mPrettyName, path);
			if (CheckExistFile && !File.Exists(new Url(path).ToFileSystemPath()))
				return Message ?? string.Format("{0}: the file \"{1}\" does not exist.", mPrettyName, path);
			return null;
		}
	}
}
