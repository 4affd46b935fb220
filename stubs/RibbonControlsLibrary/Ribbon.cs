// Stand-in for Microsoft.Windows.Controls.Ribbon.Ribbon of RibbonControlsLibrary (the old WPF ribbon), compile-only.
namespace Microsoft.Windows.Controls.Ribbon {
	/// <summary>The old ribbon's Ribbon: the .NET 4.5+ System.Windows.Controls.Ribbon.Ribbon.</summary>
	public class Ribbon : System.Windows.Controls.Ribbon.Ribbon {
	}
}
