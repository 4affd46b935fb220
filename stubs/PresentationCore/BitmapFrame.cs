// Stand-in for WPF's System.Windows.Media.Imaging.BitmapFrame (PresentationCore), which Mono lacks.
using System.IO;

namespace System.Windows.Media.Imaging {
	/// <summary>A decoded WPF bitmap frame. There is no WPF renderer here, so no image is made.</summary>
	public abstract class BitmapFrame : BitmapSource {
		/// <summary>Gives no image: WPF bitmaps are not decoded under Mono.</summary>
		public static BitmapFrame Create(Stream bitmapStream, BitmapCreateOptions createOptions, BitmapCacheOption cacheOption) {
			return null;
		}
	}
}
