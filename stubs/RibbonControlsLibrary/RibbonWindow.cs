// Stand-in for Microsoft.Windows.Controls.Ribbon.RibbonWindow of RibbonControlsLibrary (the old WPF ribbon), compile-only.
namespace Microsoft.Windows.Controls.Ribbon {
	/// <summary>The old ribbon's RibbonWindow: the .NET 4.5+ System.Windows.Controls.Ribbon.RibbonWindow.</summary>
	public class RibbonWindow : System.Windows.Controls.Ribbon.RibbonWindow {
	}
}
