/*
 * Concrete database editor for termbase files. It finds its ITermbase lazily by matching the
 * current URL against the termbases known to TermbaseAdminController. It then hands that termbase
 * to the grid-view editor and to the TBX import and export dialogs. Opening sets Document to a
 * single Termbase element that points at the URL, and no database wrapper is built. After a close
 * succeeds, the termbase's data is reset.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LingoTermbaseKit;

namespace TELTATRO.LingoDatabaseEditorKit
{
	public class LingoTermbaseDatabaseEditor : LingoDatabaseEditor
	{
		private ITermbase mTermbase;

		/// <summary>
		/// The first termbase whose SourceUrl equals CurrentUrl is cached. If none matches, null is
		/// returned and the search repeats on the next read.
		/// </summary>
		public ITermbase Termbase
		{
			get
			{
				if (mTermbase == null)
				{
					foreach (ITermbase tb in TermbaseAdminController.Termbases)
					{
						if (tb.SourceUrl.Equals(CurrentUrl))
						{
							mTermbase = tb;
							break;
						}
					}
				}

				return mTermbase;
			}
		}


		/// <summary>
		/// TBX commands are handled here for both update and execution; all other commands go to
		/// the base.
		/// </summary>
		public override bool OnCommand(CommandContext cc)
		{
			if (cc.Command is ToolsExportTBXCommand)
				return OnToolsExportTBXCommand(cc);
			else if (cc.Command is ToolsImportTBXCommand)
				return OnToolsImportTBXCommand(cc);

			if (!cc.InUpdate)
			{
				return base.OnCommand(cc);
			}
			else
			{
				return base.OnCommand(cc);
			}
		}

		/// <summary>
		/// During command update, it is enabled only while a file is open. After the dialog runs, a
		/// FileReloadCommand is routed to this editor whatever the dialog returned.
		/// </summary>
		protected bool OnToolsImportTBXCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = (CurrentUrl != null);
				return true;
			}

			using (TBXImportDialog dlg = new TBXImportDialog())
			{
				dlg.TermbaseAdminController = TermbaseAdminController;
				// The cast gives null when the termbase is some other ITermbase implementation.
				dlg.DestinationTermbase = Termbase as TELTATRO.LingoTermbaseKit.Termbase;
				dlg.Run(this);
				CommandRouter.TryInvoke(this, this, new FileReloadCommand());
			}
			return true;
		}

		/// <summary>
		/// Unlike import, no reload follows, and every path returns true.
		/// </summary>
		protected bool OnToolsExportTBXCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = (CurrentUrl != null);
				return true;
			}

			using (TBXExportDialog dlg = new TBXExportDialog())
			{
				dlg.TermbaseAdminController = TermbaseAdminController;
				dlg.TermbaseToExport = Termbase as TELTATRO.LingoTermbaseKit.Termbase;

				DialogResult response = dlg.Run(this);
				if (response == DialogResult.Cancel)
				{
					return true;
				}
			}
			return true;
		}

		public override string TypeLabel
		{
			get
			{
				return "Termbase Editor";
			}
		}

		public override string RegistryRoot
		{
			get { return "LingoTermbaseDatabaseEditor"; }
		}

		public LingoTermbaseDatabaseEditor()
		{
			HideExtension = false;
			EnableInfoBar = true;
			HelpSystemCSHID = "Termbase_Editor";
		}

		protected override void InitInfoBar()
		{
			InfoBar.InfoText = "This editor is used to work with words in a termbase, which is similar to a dictionary but allows you to add much more detailed information about each term (e.g., source, definition, related term, context sentence, usage).";
		}

		/// <summary>
		/// SecurityElement.Escape turns characters such as &amp; and quotes in the URL into
		/// entities, keeping the href attribute well formed: a&amp;b becomes a&amp;amp;b.
		/// </summary>
		protected override void Open1(IUrl url)
		{
			Document = new XmlDocument
				{
					InnerXml = string.Format(@"<Termbase href=""{0}""/>", System.Security.SecurityElement.Escape(Convert.ToString(url)))
				};
		}

		protected override void OnOpened()
		{
			SmallTypeImage = ApplicationResources.Shared.ExternalImageManager.GetImageForExtension(CurrentUrl);

			base.OnOpened();
		}

		protected override Editor CreateGridViewEditor()
		{
			return new LingoTermbaseDatabaseGridViewEditor { Termbase = Termbase };
		}

		/// <summary>
		/// Throws ApplicationException when no termbase matches the current URL. Otherwise it
		/// returns null, so the base OnOpened skips wrapper setup and Connect.
		/// </summary>
		protected override IDatabaseWrapper CreateDatabaseWrapper()
		{
			if (Termbase == null)
				throw new ApplicationException();

			return null;
		}

		protected override Dialog CreateBasicPage()
		{
			return new BasicTermbaseDialogPage();
		}

		/// <summary>
		/// Unlike the base strip, this one adds quick-add before New and puts the TBX commands
		/// after a separator. It leaves out the search-filter command.
		/// </summary>
		protected override void BuildStandardToolStripItems(ToolStrip strip)
		{
			if (!CanUseMenuStrip && TypeLabel != null)
			{
				AddLabelTo(strip, TypeLabel);
			}

			if (EnableInfoBar)
			{
				(new ViewToggleShowInfoBarCommand()).AddTo(this, strip);
			}

			(new ToolsQuickAddTermbaseTermsCommand()).AddTo(this, strip);
			(new EditNewCommand()).AddTo(this, strip);
			AddSeparatorTo(strip);
			(new ToolsImportTBXCommand()).AddTo(this, strip);
			(new ToolsExportTBXCommand()).AddTo(this, strip);
		}

		/// <summary>
		/// ResetData runs only when the base close succeeded and the termbase is the concrete
		/// Termbase class.
		/// </summary>
		public override bool PerformClose()
		{
			bool response = base.PerformClose();
			if (response)
			{
				if (Termbase is TELTATRO.LingoTermbaseKit.Termbase)
				{
					(Termbase as TELTATRO.LingoTermbaseKit.Termbase).ResetData();
				}
			}
			return response;
		}
	}
}
