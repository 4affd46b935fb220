using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>The plain layout of the translation memory dialogs: labelled rows and OK / Cancel buttons.</summary>
	internal static class TMDialogLayout {
		const int LabelWidth = 120;

		/// <summary>
		/// Adds label (a text or a Label; null: none) and control as a row of parent at y, moving y to the next row;
		/// control gets the width left but reserve.
		/// </summary>
		internal static T AddRow<T>(Control parent, object label, T control, ref int y, int reserve = 0) where T : Control {
			if (label != null) {
				Label l = label as Label ?? new Label { Text = (string)label };
				l.AutoSize = true;
				l.Location = new Point(12, y + 4);
				parent.Controls.Add(l);
			}
			int left = label == null ? 12 : 12 + LabelWidth;
			control.Location = new Point(left, y);
			control.Width = parent.ClientSize.Width - left - 12 - reserve;
			control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			parent.Controls.Add(control);
			y += control.Height + 8;
			return control;
		}

		/// <summary>Adds button at the right of the row above y.</summary>
		internal static Button AddRowButton(Control parent, Button button, int y) {
			button.Location = new Point(parent.ClientSize.Width - 12 - button.Width, y - 8 - button.Height + 2);
			button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			parent.Controls.Add(button);
			return button;
		}

		/// <summary>Adds OK and Cancel at the bottom right of dialog as its accept and cancel buttons.</summary>
		internal static void AddOkCancel(Dialog dialog) {
			var ok = new Button { Text = "OK", Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			cancel.Location = new Point(dialog.ClientSize.Width - 12 - cancel.Width, dialog.ClientSize.Height - 12 - cancel.Height);
			ok.Location = new Point(cancel.Left - 6 - ok.Width, cancel.Top);
			dialog.Controls.Add(ok);
			dialog.Controls.Add(cancel);
			dialog.AcceptButton = ok;
			dialog.CancelButton = cancel;
			dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
			dialog.MinimizeBox = false;
			dialog.MaximizeBox = false;
		}

		/// <summary>The memories of tm (first) and those used before, as items of a list (url, display string).</summary>
		internal static DialogItemList KnownMemories(ITranslationMemoryController tm) {
			var items = new DialogItemList();
			var urls = tm == null ? Enumerable.Empty<IUrl>() : tm.TMConnections.Select(c => c.ConnectionUrl);
			foreach (IUrl url in urls.Concat(Registry.SharedTorbeTra.GetProtectedStringList(GlobalVariables.TranslationMemoryProvidersKey).Select(s => (IUrl)new Url(s))))
				if (items.FindItemWithValue(url) == null)
					items.Add(new DialogItem(url, TranslationMemoryController.DisplayString(url)));
			return items;
		}

		/// <summary>Adds url at the head of the list of memories used (unless it is there).</summary>
		internal static void RememberMemory(IUrl url) {
			StringList list = Registry.SharedTorbeTra.GetProtectedStringList(GlobalVariables.TranslationMemoryProvidersKey);
			if (list.Any(s => url.Equals(new Url(s))))
				return;
			list.Insert(0, url.ToString());
			Registry.SharedTorbeTra.SetProtectedList(GlobalVariables.TranslationMemoryProvidersKey, list);
		}
	}
}
