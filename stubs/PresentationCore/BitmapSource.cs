// Stand-in for WPF's System.Windows.Media.Imaging.BitmapSource (PresentationCore), which Mono lacks.
namespace System.Windows.Media.Imaging {
	/// <summary>A WPF bitmap. Nothing is rendered here.</summary>
	public abstract class BitmapSource {
	}
}
