using System;
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoMdiEditorKit
{
	/// <summary>
	/// Warns before an export that some files are not fully translated; it can be told not to show again (UI/ShowOnce/Warning/Export).
	/// </summary>
	public class ExportProjectWarningDialog : Dialog
	{
		/// <summary>
		/// Placed between the message label, which ends at y 88 (12 + 76), and the buttons at y
		/// 123.
		/// </summary>
		private readonly CheckBox mDontShow = new CheckBox { Text = "Don't show this message again", AutoSize = true, Location = new Point( 12, 92 ) };

		public ExportProjectWarningDialog()
			{
			Text = "Export Project";
			ClientSize = new Size( 420, 158 );
			Controls.Add( new Label { Text = "Some files of the project still have untranslated segments. They are exported with their source text.\n\nExport anyway?", Location = new Point( 12, 12 ), Size = new Size( 396, 76 ) } );
			Controls.Add( mDontShow );
			var ok = new Button { Text = "OK", Location = new Point( 252, 123 ) };
			// Cancel closes with DialogResult.Cancel, which the export command treats as stopping
			// the export.
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point( 333, 123 ) };
			Controls.Add( ok );
			Controls.Add( cancel );
			AcceptButton = ok;
			CancelButton = cancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			}

		protected override void OnAcceptInput( EventArgs e )
			{
			// Written only on OK, so ticking the box and then cancelling leaves the warning on.
			// The export command reads the same key with a default of true.
			if ( mDontShow.Checked )
				Registry.SharedMadCap.Set( "UI/ShowOnce/Warning/Export", false );
			base.OnAcceptInput( e );
			}
	}
}
