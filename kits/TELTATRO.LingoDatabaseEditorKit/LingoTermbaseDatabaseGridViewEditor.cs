/*
 * Child editor that shows a termbase's terms in a WPF LingoTermbaseTermDisplay, hosted through an
 * ElementHost that fills the editor body. Termbase must be assigned before Init, because the
 * display is built from it there. Commands add terms either in batches or one at a time, and the
 * display refreshes afterwards. Close, save and the modified state are relayed to the parent
 * editor. Saving calls Termbase.Save, and on each UI update the parent's Modified follows
 * Termbase.HasChanges.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LingoTermbaseKit;
using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.LingoDatabaseEditorKit
{
	/// <summary>
	/// An editor that shows the terms of a termbase
	/// </summary>
	public class LingoTermbaseDatabaseGridViewEditor : Editor
	{
		/// <summary>
		/// Both fields are created in Init; the add-term commands use the display to refresh, so
		/// they rely on Init having run.
		/// </summary>
		ElementHost mElementHost;
		LingoTermbaseTermDisplay mLingoTermbaseTermDisplay;

		public ITermbase Termbase { get; set; }

		public override bool OnCommand(CommandContext cc)
		{
			if (cc.Command is EditNewCommand)
				return OnEditNewCommand(cc);
			else if (cc.Command is ToolsQuickAddTermbaseTermsCommand)
				return OnToolsQuickAddTermbaseTermsCommand(cc);

			return base.OnCommand(cc);
		}

		/// <summary>
		/// Both contexts start as ".". Source and target terms are paired by index and stop at the
		/// shorter list, so 3 source and 2 target terms add 2 pairs. Each tagged term is reduced to
		/// its display text and built into a TermbaseTerm with the dialog's language and context.
		/// The display then reloads and selects the first pair.
		/// </summary>
		protected bool OnEditNewCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = true;
				return true;
			}

			List<string> sourceTerms = new List<string>();
			List<string> targetTerms = new List<string>();

			using (AddMultipleTermsDialog dlg = new AddMultipleTermsDialog())
			{
				dlg.TermbaseAdminController = TermbaseAdminController;
				dlg.DestinationTermbase = Termbase;
				dlg.SourceContext = new TELTATRO.TextUtilitiesKit.TokenizedString(".");
				dlg.TargetContext = new TELTATRO.TextUtilitiesKit.TokenizedString(".");
				DialogResult response = dlg.Run(this);
				if (response != DialogResult.OK)
				{
					return true;
				}

				for (int i = 0; i < dlg.SourceTerms.Count && i < dlg.TargetTerms.Count; i++)
				{
					string taggedSource = dlg.SourceTerms[i];
					string taggedTarget = dlg.TargetTerms[i];

					ITokenizedString sourceTermTS = TELTATRO.TextUtilitiesKit.TokenizedString.CreateFromTagged(taggedSource);
					ITokenizedString targetTermTS = TELTATRO.TextUtilitiesKit.TokenizedString.CreateFromTagged(taggedTarget);

					TermbaseTerm sourceTerm = new TermbaseTerm(dlg.Language1, sourceTermTS.DisplayString, dlg.SourceContext.DisplayString);
					TermbaseTerm targetTerm = new TermbaseTerm(dlg.Language2, targetTermTS.DisplayString, dlg.TargetContext.DisplayString);

					dlg.DestinationTermbase.Add(sourceTerm, targetTerm);
				}

				mLingoTermbaseTermDisplay.UpdateDataGridAndSelectWithPhrases(dlg.SourceTerms[0], dlg.TargetTerms[0]);
			}
			return true;
		}

		/// <summary>
		/// Any dialog result other than Cancel triggers an unfiltered refresh of the display.
		/// </summary>
		protected bool OnToolsQuickAddTermbaseTermsCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = true;
				return true;
			}

			using (AddTermDialog dlg = new AddTermDialog())
			{
				dlg.TermbaseAdminController = TermbaseAdminController;
				dlg.DestinationTermbase = Termbase;

				DialogResult response = dlg.Run(this);
				if (response == DialogResult.Cancel)
				{
					return true;
				}
				mLingoTermbaseTermDisplay.UpdateDataGridUnfilteredAndSelectFirstOrNone();
			}

			return true;
		}

		/// <summary>
		/// Closing this child closes the parent editor instead; with no parent nothing closes, but
		/// the command still counts as handled.
		/// </summary>
		protected override bool OnFileCloseCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = true;
				return true;
			}

			if (ParentEditor != null)
			{
				ParentEditor.Close();
			}

			return true;
		}

		public override string RegistryRoot
		{
			get { return "LingoTermbaseDatabaseGridViewEditor"; }
		}

		public override string TypeLabel
		{
			get { return "Termbase View"; }
		}

		public LingoTermbaseDatabaseGridViewEditor()
		{
			HideExtension = true;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		public override void Init()
		{
			base.Init();

			mLingoTermbaseTermDisplay = new LingoTermbaseTermDisplay(Termbase);
			mLingoTermbaseTermDisplay.BaseEditor = this;

			mElementHost = new ElementHost();
			mElementHost.Child = mLingoTermbaseTermDisplay;
			mElementHost.Dock = DockStyle.Fill;
			EditorBody.Controls.Add(mElementHost);
		}

		protected override void PostInitCapabilities()
		{
			base.PostInitCapabilities();
		}

		public override bool HasChangesToSave()
		{
			return Termbase.HasChanges;
		}

		/// <summary>
		/// The url argument is ignored; the result is whatever Termbase.Save returns.
		/// </summary>
		public override bool SaveTo(IUrl url)
		{
			return Termbase.Save();
		}

		/// <summary>
		/// HasChanges is mapped to the parent's Modified flag as 1 or 0, which drives the "*" in
		/// the parent's title.
		/// </summary>
		protected override void UpdateLocalUI()
		{
			if (Termbase.HasChanges)
			{
				ParentEditor.Modified = 1;
			}
			else
			{
				ParentEditor.Modified = 0;
			}

			base.UpdateLocalUI();
		}
	}
}
