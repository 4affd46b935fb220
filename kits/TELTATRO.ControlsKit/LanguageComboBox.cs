using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.XmlKit;

namespace TELTATRO.ControlsKit {
	/// <summary>A combo box that lists every known language: the value is the language code, the label its full name.</summary>
	public class LanguageComboBox : ComboBox {
		/// <summary>A combo box filled with the languages of <see cref="XmlLanguageManager.Shared"/>.</summary>
		public LanguageComboBox() {
			foreach (XmlLanguage language in XmlLanguageManager.Shared)
				Items.Add(new DialogItem(language.Code, XmlLanguageManager.Shared.GetFullName(language.Code)));
		}
	}
}
