using TELTATRO.CoreKit;

namespace TELTATRO.XliffKit {
	/// <summary>
	/// Url tests for XLIFF files.
	/// </summary>
	public static class XliffExtensions {
		/// <summary>Whether url is the internal XLIFF ("name.ext.xlf") of a file that is there ("name.ext").</summary>
		public static bool IsInternalXliff(this IUrl url) {
			return url.HasExtensionIn(XliffFile.Extension) && url.RemoveExtension().DoesFileExist();
		}
	}
}
