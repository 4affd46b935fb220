// Stand-in for Microsoft.Windows.Controls.Ribbon.RibbonMenuButton of RibbonControlsLibrary (the old WPF ribbon), compile-only.
namespace Microsoft.Windows.Controls.Ribbon {
	/// <summary>The old ribbon's RibbonMenuButton: the .NET 4.5+ System.Windows.Controls.Ribbon.RibbonMenuButton.</summary>
	public class RibbonMenuButton : System.Windows.Controls.Ribbon.RibbonMenuButton {
	}
}
