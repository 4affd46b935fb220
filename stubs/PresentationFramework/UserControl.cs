// Stand-in for WPF's System.Windows.Controls.UserControl (PresentationFramework), which Mono lacks.
namespace System.Windows.Controls {
	/// <summary>A WPF user control. Nothing is shown here.</summary>
	public class UserControl {
	}
}
