using TELTATRO.CoreKit;
using TELTATRO.MifKit;

namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// Reading FrameMaker MIF files addressed by urls.
	/// </summary>
	public static class MifExtensions {
		/// <summary>The MIF file at url.</summary>
		public static MifDocument LoadMifDocument(this IUrl url) {
			return new MifDocument(url);
		}

		/// <summary>Whether url is a FrameMaker book saved as MIF.</summary>
		public static bool IsMifBook(this IUrl url) {
			return url.HasExtensionIn("mif") && url.DoesFileExist() && url.LoadMifDocument().IsBook;
		}
	}
}
