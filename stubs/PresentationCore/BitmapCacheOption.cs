// Stand-in for WPF's System.Windows.Media.Imaging.BitmapCacheOption (PresentationCore), which Mono lacks.
namespace System.Windows.Media.Imaging {
	/// <summary>When a bitmap is read.</summary>
	public enum BitmapCacheOption {
		Default = 0,
		OnDemand = 0,
		OnLoad = 1,
		None = 2
	}
}
