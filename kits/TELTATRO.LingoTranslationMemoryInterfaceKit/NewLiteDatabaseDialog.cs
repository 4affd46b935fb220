using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>Asks for the name of a new local translation memory, or (<see cref="IsAdd"/>) for an existing memory file to add.</summary>
	public class NewLiteDatabaseDialog : Dialog {
		readonly StringList mKnown;
		readonly Label mLabel = new Label();
		readonly TextBox mName = new TextBox();
		readonly Button mBrowse = new Button { Text = "Browse..." };
		readonly Label mNote = new Label { AutoSize = true };

		/// <summary>The dialog; known are the memories already in use, which can't be made or added again.</summary>
		public NewLiteDatabaseDialog(StringList known) {
			mKnown = known;
			ClientSize = new Size(460, 120);
			int y = 12;
			TMDialogLayout.AddRow(this, mLabel, mName, ref y, mBrowse.Width + 6);
			TMDialogLayout.AddRowButton(this, mBrowse, y);
			TMDialogLayout.AddRow(this, null, mNote, ref y);
			TMDialogLayout.AddOkCancel(this);
		}

		/// <summary>Whether an existing file is added rather than a memory made.</summary>
		public bool IsAdd { get; set; }

		/// <summary>The name of the new memory, or the path of the file to add.</summary>
		public string DatabaseName {
			get { return mName.Text.Trim(); }
			set { mName.Text = value; }
		}

		/// <summary>Shows the controls of the task.</summary>
		protected override void OnDialogInit(EventArgs e) {
			base.OnDialogInit(e);
			mLabel.Text = IsAdd ? "File:" : "Name:";
			mBrowse.Visible = IsAdd;
			mNote.Text = IsAdd ? "Choose a translation memory file (.db, .lidb)." : "The memory is made in " + LingoTranslationMemoryController.TMLocation.ToUIString();
			if (IsAdd && !File.Exists(DatabaseName))
				DatabaseName = "";
		}

		/// <summary>Browse picks the file to add.</summary>
		protected override bool OnControlClicked(Control c) {
			if (c != mBrowse)
				return base.OnControlClicked(c);
			using (var dlg = new OpenFileDialog()) {
				dlg.Filter = "Translation Memories (*.db;*.lidb)|*.db;*.lidb|All Files (*.*)|*.*";
				if (LingoTranslationMemoryController.TMLocation.DoesDirectoryExist())
					dlg.InitialDirectory = LingoTranslationMemoryController.TMLocation.ToFileSystemPath();
				if (dlg.ShowDialog(this) == DialogResult.OK)
					DatabaseName = dlg.FileName;
			}
			return true;
		}

		/// <summary>The file to add must exist; a new name must be a file name not in use; neither may be known already.</summary>
		protected override void OnValidateInput(CancelEventArgs e) {
			if (!(IsAdd ? ValidateAbsolutePath(mName, "File") : ValidateFileName(mName, "Name"))) {
				e.Cancel = true;
				return;
			}
			IUrl url = IsAdd ? new Url(DatabaseName) : new DatabaseInstallerLite { DatabaseName = DatabaseName }.ConnectionUrl;
			string error = null;
			if (IsAdd && !url.DoesFileExist())
				error = "The file " + url.ToUIString() + " does not exist.";
			else if (mKnown != null && mKnown.Any(s => url.Equals(new Url(s))))
				error = "The translation memory " + url.ToUIString() + " is in use already.";
			else if (!IsAdd && url.DoesFileExist())
				error = "A translation memory named " + url.Name + " exists already.";
			if (error != null) {
				UA.ReportException(error);
				ShowValidationError(mName);
				e.Cancel = true;
				return;
			}
			base.OnValidateInput(e);
		}
	}
}
