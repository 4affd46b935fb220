// Stand-in for Microsoft.Windows.Controls.Ribbon.RibbonMenuItem of RibbonControlsLibrary (the old WPF ribbon), compile-only.
namespace Microsoft.Windows.Controls.Ribbon {
	/// <summary>The old ribbon's RibbonMenuItem: the .NET 4.5+ System.Windows.Controls.Ribbon.RibbonMenuItem.</summary>
	public class RibbonMenuItem : System.Windows.Controls.Ribbon.RibbonMenuItem {
	}
}
