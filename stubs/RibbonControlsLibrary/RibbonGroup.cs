// Stand-in for Microsoft.Windows.Controls.Ribbon.RibbonGroup of RibbonControlsLibrary (the old WPF ribbon), compile-only.
namespace Microsoft.Windows.Controls.Ribbon {
	/// <summary>The old ribbon's RibbonGroup: the .NET 4.5+ System.Windows.Controls.Ribbon.RibbonGroup.</summary>
	public class RibbonGroup : System.Windows.Controls.Ribbon.RibbonGroup {
	}
}
