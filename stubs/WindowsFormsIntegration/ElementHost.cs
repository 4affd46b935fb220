// Stand-in for System.Windows.Forms.Integration.ElementHost (WindowsFormsIntegration), which Mono lacks.
namespace System.Windows.Forms.Integration {
	/// <summary>A WinForms control hosting WPF content. No WPF content is hosted here.</summary>
	public class ElementHost : Control {
	}
}
