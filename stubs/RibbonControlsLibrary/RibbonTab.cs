// Stand-in for Microsoft.Windows.Controls.Ribbon.RibbonTab of RibbonControlsLibrary (the old WPF ribbon), compile-only.
namespace Microsoft.Windows.Controls.Ribbon {
	/// <summary>The old ribbon's RibbonTab: the .NET 4.5+ System.Windows.Controls.Ribbon.RibbonTab.</summary>
	public class RibbonTab : System.Windows.Controls.Ribbon.RibbonTab {
	}
}
