// Stand-in for WPF's System.Windows.Media.Imaging.BitmapCreateOptions (PresentationCore), which Mono lacks.
namespace System.Windows.Media.Imaging {
	/// <summary>How a bitmap is created.</summary>
	public enum BitmapCreateOptions {
		None = 0
	}
}
