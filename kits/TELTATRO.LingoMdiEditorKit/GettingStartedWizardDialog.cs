using System;
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoMdiEditorKit
{
	/// <summary>
	/// The first steps: create a project, open one, or open a recent one; the choice runs on the caller once the dialog closes.
	/// Whether it shows at start-up is the setting UI/ShowOnce/StartUp/DisplayWizard.
	/// </summary>
	public class GettingStartedWizardDialog : Dialog
	{
		/// <summary>
		/// The same key the main editor reads at start-up, with a default of true in both places.
		/// </summary>
		private const string ShowAtStartUp = "UI/ShowOnce/StartUp/DisplayWizard";
		private readonly RadioButton mNew = new RadioButton { Text = "Create a new project", Checked = true, AutoSize = true, Location = new Point( 12, 12 ) };
		private readonly RadioButton mOpen = new RadioButton { Text = "Open a project", AutoSize = true, Location = new Point( 12, 36 ) };
		private readonly RadioButton mRecent = new RadioButton { Text = "Open a recent project:", AutoSize = true, Location = new Point( 12, 60 ) };
		private readonly ListBox mRecentList = new ListBox { Location = new Point( 30, 84 ), Size = new Size( 378, 100 ) };
		private readonly CheckBox mShow = new CheckBox { Text = "Show this wizard at start-up", AutoSize = true, Location = new Point( 12, 196 ) };

		/// <summary>The dialog, offering the recent projects.</summary>
		public GettingStartedWizardDialog( UrlList recentProjects )
			{
			Text = "Getting Started";
			ClientSize = new Size( 420, 260 );
			foreach ( IUrl u in recentProjects )
				mRecentList.Items.Add( u );
			// With no recent projects, both the option and the list are disabled.
			mRecent.Enabled = mRecentList.Enabled = recentProjects.Count > 0;
			// Picking an entry in the list selects the recent-project option.
			mRecentList.SelectedIndexChanged += delegate { mRecent.Checked = true; };
			// The box starts ticked when the setting has never been stored.
			mShow.Checked = Registry.SharedMadCap.GetBool( ShowAtStartUp, true );
			var ok = new Button { Text = "OK", Location = new Point( 252, 225 ) };
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point( 333, 225 ) };
			Controls.AddRange( new Control[] { mNew, mOpen, mRecent, mRecentList, mShow, ok, cancel } );
			AcceptButton = ok;
			CancelButton = cancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			}

		protected override void OnAcceptInput( EventArgs e )
			{
			// Stored only on OK; Cancel leaves the start-up setting unchanged.
			Registry.SharedMadCap.Set( ShowAtStartUp, mShow.Checked );
			// Open is the fallback. A checked recent option with nothing selected also runs
			// FileOpenCommand.
			Command command = mNew.Checked ? new FileNewProjectCommand() : (Command)new FileOpenCommand();
			if ( mRecent.Checked && mRecentList.SelectedItem != null )
				command = new FileOpenRecentProjectCommand { DefaultArgument = mRecentList.SelectedItem };
			// The command is queued on the caller's thread instead of running inside this handler.
			// With no caller, nothing runs.
			Control caller = Caller;
			if ( caller != null )
				caller.BeginInvoke( (MethodInvoker)delegate { CommandRouter.TryInvoke( caller, caller, command ); } );
			base.OnAcceptInput( e );
			}
	}
}
