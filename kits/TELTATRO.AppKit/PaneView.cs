using System.Drawing;
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>
	/// A control shown in a <see cref="Pane"/> (or in an editor's body) that answers the commands routed to it
	/// before the editor it serves.
	/// </summary>
	public class PaneView : UserControl, IPaneView, IResponder {
		Label mEmptyNote;

		/// <summary>The pane holding the view, or null.</summary>
		public Pane Pane { get; set; }

		/// <summary>The editor the view belongs to: the nearest editor holding it.</summary>
		public Editor OwnerEditor {
			get { return CommandRouter.FindEditor(this); }
		}

		/// <summary>The key of the view's settings.</summary>
		public virtual string RegistryRoot {
			get { return GetType().Name; }
		}

		/// <summary>The help topic of the view.</summary>
		public string HelpSystemCSHID { get; set; }

		/// <summary>Whether the view brings its own context menus.</summary>
		public bool LocalContextMenu { get; set; }

		/// <summary>Shows text in the middle of the view instead of its content.</summary>
		public void SetEmptyNote(string text) {
			if (mEmptyNote == null) {
				mEmptyNote = new Label();
				mEmptyNote.Dock = DockStyle.Fill;
				mEmptyNote.TextAlign = ContentAlignment.MiddleCenter;
				mEmptyNote.ForeColor = SystemColors.GrayText;
				mEmptyNote.BackColor = SystemColors.Window;
				Controls.Add(mEmptyNote);
			}
			mEmptyNote.Text = text;
			mEmptyNote.Visible = true;
			mEmptyNote.BringToFront();
		}

		/// <summary>Shows the content again.</summary>
		public void ResetEmptyNote() {
			if (mEmptyNote != null)
				mEmptyNote.Visible = false;
		}

		/// <summary>Updates the commands of the view's tool strips.</summary>
		public virtual void UpdateUI() {
			foreach (Control c in Controls)
				if (c is ToolStrip && c.Visible)
					CommandRouter.UpdateUI(c);
		}

		/// <summary>Focuses the first control of the view that takes the focus.</summary>
		public virtual void SelectPrimary() {
			foreach (Control c in Controls)
				if (c.CanSelect && !(c is ToolStrip)) {
					c.Select();
					return;
				}
			Focus();
		}

		/// <summary>Closes the pane holding the view.</summary>
		public bool PerformClose() {
			return Pane == null || Pane.PerformClose();
		}

		/// <summary>Answers a command: the base answers none.</summary>
		public virtual bool OnCommand(CommandContext cc) {
			return false;
		}

		/// <summary>The view itself.</summary>
		public IResponder GetFirstResponder() {
			return this;
		}

		/// <summary>The responder holding the view: its pane or editor.</summary>
		public IResponder GetNextResponder() {
			return Parent == null ? null : CommandRouter.FindResponder(Parent);
		}
	}
}
