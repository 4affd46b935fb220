// Stand-in for Microsoft.Windows.Controls.Ribbon.RibbonCheckBox of RibbonControlsLibrary (the old WPF ribbon), compile-only.
namespace Microsoft.Windows.Controls.Ribbon {
	/// <summary>The old ribbon's RibbonCheckBox: the .NET 4.5+ System.Windows.Controls.Ribbon.RibbonCheckBox.</summary>
	public class RibbonCheckBox : System.Windows.Controls.Ribbon.RibbonCheckBox {
	}
}
