using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>Asks for the server, name and login of a new server translation memory.</summary>
	public class NewServerTranslationMemoryDialog : Dialog {
		readonly TextBox mServer = new TextBox();
		readonly TextBox mDatabase = new TextBox();
		readonly RadioButton mTrusted = new RadioButton { Text = "Use the configured login", Checked = true };
		readonly RadioButton mLogin = new RadioButton { Text = "Log in as:" };
		readonly TextBox mUsername = new TextBox();
		readonly TextBox mPassword = new TextBox { UseSystemPasswordChar = true };

		/// <summary>The dialog, with the configured login chosen.</summary>
		public NewServerTranslationMemoryDialog() {
			Text = "New Server Translation Memory";
			ClientSize = new Size(420, 250);
			int y = 12;
			TMDialogLayout.AddRow(this, "Server:", mServer, ref y);
			TMDialogLayout.AddRow(this, "Database name:", mDatabase, ref y);
			TMDialogLayout.AddRow(this, null, mTrusted, ref y);
			TMDialogLayout.AddRow(this, null, mLogin, ref y);
			TMDialogLayout.AddRow(this, "User name:", mUsername, ref y);
			TMDialogLayout.AddRow(this, "Password:", mPassword, ref y);
			TMDialogLayout.AddOkCancel(this);
		}

		/// <summary>The server ("host" or "host:port").</summary>
		public string ServerName {
			get { return mServer.Text.Trim(); }
			set { mServer.Text = value; }
		}

		/// <summary>The name of the new memory.</summary>
		public string DatabaseName {
			get { return mDatabase.Text.Trim(); }
			set { mDatabase.Text = value; }
		}

		/// <summary>Whether the configured login is used.</summary>
		public bool TrustedAuthentication {
			get { return mTrusted.Checked; }
			set {
				mTrusted.Checked = value;
				mLogin.Checked = !value;
			}
		}

		/// <summary>The login, when not <see cref="TrustedAuthentication"/>.</summary>
		public string Username {
			get { return mUsername.Text.Trim(); }
			set { mUsername.Text = value; }
		}

		/// <summary>The password of <see cref="Username"/>.</summary>
		public string Password {
			get { return mPassword.Text; }
			set { mPassword.Text = value; }
		}

		/// <summary>The login boxes are enabled when a login is chosen.</summary>
		protected override void OnUpdateUI(Control c) {
			mUsername.Enabled = mPassword.Enabled = mLogin.Checked;
			base.OnUpdateUI(c);
		}

		/// <summary>The server, the name and a chosen login must be given.</summary>
		protected override void OnValidateInput(CancelEventArgs e) {
			if (!ValidateNonEmpty(mServer, "Server") || !ValidateNonEmpty(mDatabase, "Database name") || (mLogin.Checked && !ValidateNonEmpty(mUsername, "User name")))
				e.Cancel = true;
			base.OnValidateInput(e);
		}
	}
}
