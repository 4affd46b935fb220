/*
 * Provides the shared base for translation editors that show a file as a grid of source and target
 * segment pairs, with find and replace, save checks, shortcuts, menu commands and
 * translation-memory suggestions. Init builds the pane view and, outside worker mode, hands its
 * segment table to SegmentTable; nearly every other member then reads or changes segments through
 * that table, mostly via RunSetOperation. Per-row suggestions come from background workers whose
 * completion handlers fill TranslationCache, keyed by the neighbouring and current segment text,
 * and may write the top memory match into the target. InsertTranslation builds a row-to-status map
 * that AcceptTranslation then applies. CreateEditor chooses which concrete editor opens a given
 * URL.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml;
using System.Text;
using System.Web;
using System.Windows.Markup;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows.Input;
using TELTATRO.AlignFileEditorKit;
using TELTATRO.AppKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.ControlsKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoMachineTranslationKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoProjectUserInterfaceKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.LingoControlsKit;
using TELTATRO.SpellCheckKit;
using TELTATRO.XliffKit;
using TELTATRO.LexiconKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XmlKit;
using TELTATRO.XmlTextApi;
using TELTATRO.XmlTextKit;
using TranslationUnit = TELTATRO.LingoTranslationMemoryInterfaceKit.TranslationUnit;
using Application = TELTATRO.AppKit.Application;
using Clipboard = System.Windows.Forms.Clipboard;
using ComboBoxItem = System.Windows.Controls.ComboBoxItem;
using ComboBox = System.Windows.Controls.ComboBox;

namespace TELTATRO.LingoEditorKit
{
	public abstract partial class LingoEditor : Editor, IUIUpdateConsumer, ISegmentManipulator, IFindAndReplaceable
	{
		#region Instance Variables

		/// <summary>
		/// Last find hit, held as a clone. Only the CurrentFindSelection setter assigns it.
		/// </summary>
		private FindSelection mCurrentFindSelection;

		#endregion

		/// <summary>
		/// Subclasses supply the suggestions shown for the current segment.
		/// </summary>
		public abstract IEnumerable<ITranslationSuggestion> Translations { get; }

		/// <summary>
		/// Grid that find and replace act on. FindNextInCurrentPage sets it to SegmentTable when it
		/// is still null.
		/// </summary>
		protected BaseLingoGVPaneView CurrentFindGrid { get; set; }

		#region IFindAndReplaceable
		/// <summary>
		/// Replace is offered for every file in this editor. Whether a given hit can be replaced is
		/// recorded per hit in FindSelection.CanReplace by the CurrentFindSelection setter.
		/// </summary>
		public bool SupportsReplace
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// NoUI is set before Open so that opening the file for a multi-file search shows no dialog
		/// warning. The search then runs against the project's source URL for the file rather than
		/// the URL that was opened.
		/// </summary>
		public override void FindInFile(Url url, FindAndReplaceContext context)
		{
			SegmentTable.NoUI = true; // suppress dialog warning
			Open(url);
			SegmentTable.FindAll(Project.GetSourceUrl(url), context);
		}

		/// <summary>
		/// Does something only when the URL's Tag carries a FindSelection. It selects that hit's
		/// element row and highlights the matched text; any other Tag is ignored.
		/// </summary>
		protected void SelectFromUrl(IUrl url)
		{
			if (url.Tag is FindSelection)
			{
				var f = url.Tag as FindSelection;
				SegmentTable.SetSelectedItem(f.Element);
				SegmentTable.HighlightFindSelection(f);
			}
		}

		/// <summary>
		/// The setter stores value.Clone() rather than value itself, so the object returned from a
		/// find is never the caller's instance. CurrentFindGrid is read without a null check, so it
		/// must be set before a non-null value is assigned. When no segment is selected, CanReplace
		/// keeps whatever the clone carried.
		/// </summary>
		protected FindSelection CurrentFindSelection
		{
			get
			{
				return mCurrentFindSelection;
			}
			set
			{
				if (value == null)
				{
					mCurrentFindSelection = null;
					return;
				}

				mCurrentFindSelection = value.Clone();

				if (CurrentFindGrid.SelectedSegmentControl != null)
				{
					mCurrentFindSelection.CanReplace = CurrentFindGrid.SelectedSegmentControl.TextBox.SupportsReplace;
				}
			}
		}

		/// <summary>
		/// The editor is its own find-and-replace target. OnEnter registers it with
		/// FindAndReplacePaneViews under this name.
		/// </summary>
		public override IFindAndReplaceable GetFindAndReplaceable()
		{
			return this;
		}

		public void ClearCurrentFindSelection()
		{
			CurrentFindSelection = null;
		}

		/// <summary>
		/// No chained target follows this editor. The getter always returns null and the setter
		/// discards the value.
		/// </summary>
		public IFindAndReplaceable NextFindAndReplaceable
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		/// <summary>
		/// Seeds the find phrase from the text selected in a target segment. For example, selecting
		/// "Hello" in a target gives Phrase "Hello" and Length 5. An empty FindSelection is
		/// returned when there is no table, no selected segment, or the selection is in the source
		/// column.
		/// </summary>
		public FindSelection GetCurrentFindSelection()
		{
			if (SegmentTable == null || SegmentTable.SelectedSegmentControl == null)
			{
				return new FindSelection();
			}

			if (!SegmentTable.SelectedSegmentControl.IsSource)
			{
				var retFind = new FindSelection();
				retFind.Phrase = SegmentTable.SelectedSegmentControl.TextBox.Selection.Text;
				retFind.Length = retFind.Phrase.Length;
				return retFind;
			}
			else
			{
				return new FindSelection();
			}
		}

		/// <summary>
		/// FindNextInCurrentPage has already stored its hit through the CurrentFindSelection
		/// setter. The value returned here is that stored clone, which is null when nothing was
		/// found.
		/// </summary>
		public virtual FindSelection Find(FindAndReplaceContext fc)
		{
			FindSelection f = FindNextInCurrentPage(fc);
			if (f != null)
			{
				return CurrentFindSelection;
			}

			return CurrentFindSelection;
		}

		/// <summary>
		/// Searches from the current grid position and keeps keyboard focus on the pane named
		/// FindAndReplace once the grid search is done. The hit passes through the cloning setter,
		/// so callers receive the stored clone, not the grid's own object.
		/// </summary>
		protected FindSelection FindNextInCurrentPage(FindAndReplaceContext fc)
		{
			if (CurrentFindGrid == null)
			{
				CurrentFindGrid = SegmentTable;
			}

			FindSelection f = CurrentFindGrid.Find(fc);

			if (f != null)
			{
				// Each hit from the grid gets a fresh, empty XmlPositionRange before it is stored.
				f.NodePositionRange = new XmlPositionRange();
			}

			Application.Shared.PrimaryEditor.FindPaneView("FindAndReplace").Focus();

			// Assigning through the property clones f and refreshes CanReplace from the selected
			// segment's text box.
			CurrentFindSelection = f;
			return CurrentFindSelection;
		}

		/// <summary>
		/// Wraps the replacement in an undoable Operation labelled with the phrase, for example
		/// Replace "cat". CurrentFindGrid and its selected segment must already be set, which a
		/// previous Find provides.
		/// </summary>
		public void Replace(FindAndReplaceContext fc)
		{
			Operation op = StartOperation(string.Format("Replace \"{0}\"",
				fc.Phrase));
			CurrentFindGrid.SelectedSegmentControl.TextBox.Replace(fc);
			op.TryRunWithUI();
		}

		/// <summary>
		/// The stored hit is cleared before the table rewrites text in bulk. The return value is
		/// the table's replacement count, or 0 when no table is loaded.
		/// </summary>
		public int ReplaceAll(FindAndReplaceContext fc)
		{
			int replaceAllCount = 0;

			ClearCurrentFindSelection();

			if (SegmentTable != null)
			{
				replaceAllCount += SegmentTable.ReplaceAll(fc);
			}

			return replaceAllCount;
		}

		public void SetStartFindSelection()
		{
			CurrentFindSelection = null;
		}
		#endregion



		/// <summary>
		/// Requires a loaded Document, otherwise throws ApplicationException. A file whose status
		/// code is "untranslated" and that has modifications (Modified &gt; 0) is moved to
		/// InProgress before it is written. Any other status is left as it is.
		/// </summary>
		public override MemoryStream SaveToMemory(IUrl url)
		{
			if (Document == null)
			{
				throw new ApplicationException();
			}

			FileTranslationStatus tStatus = Project.GetTranslationStatus(url);

			// Automatically set status to in progress when modified.
			if (tStatus != null && tStatus.Code == "untranslated" && Modified > 0)
			{
				Project.SetTranslationStatus(url,
					FileTranslationStatus.InProgress);	// in progress
			}

			return base.SaveToMemory(url);
		}

		/// <summary>
		/// Three gates run in order before the base save. An invalid current segment pair blocks
		/// the save, and so do errors anywhere in the table; both report the message and return
		/// false. Warnings need a Yes from the user, except in LingoXliffEditor, which saves
		/// without asking.
		/// </summary>
		public override bool Save()
		{
			#region Segment Columns Error Check

			if (SegmentTable != null && !SegmentTable.ValidateCurSegmentPair())
			{
				UA.ReportException("Segment errors must be corrected before saving");
				return false;
			}

			if (SegmentTable != null && SegmentTable.HasErrors)
			{
				UA.ReportException("Segment errors must be corrected before saving");
				return false;
			}

			if (SegmentTable != null && SegmentTable.HasWarnings &&
				(!(this is LingoXliffEditor)) && !UA.ConfirmYesNo("This file has segment warnings. Do you still want to save?"))
			{
				return false;
			}

			#endregion

			return base.Save();
		}

		/// <summary>
		/// With segment errors the user can only discard the changes (OK) or cancel the close. The
		/// base save prompt is skipped in that case. Without errors, the base class decides.
		/// </summary>
		public override DialogResult SaveBeforeClose()
		{
			if (SegmentTable != null && SegmentTable.HasErrors)
			{
				if (!UA.ConfirmOKCancel("Segment errors must be corrected before saving. Do you want to exit without saving?", "Segment Error", MessageBoxIcon.Error))
				{
					return DialogResult.Cancel;
				}
				return DialogResult.OK;
			}

			return base.SaveBeforeClose();
		}

		/// <summary>
		/// While true, an empty row selection leaves Original as it is instead of clearing it (see
		/// SourceTargetSegment_SelectionChanged).
		/// </summary>
		internal bool InSelection { get; set; }

		/// <summary>
		/// Ctrl+G, Ctrl+W and F11 are handled here and consumed. Ctrl+A selects every segment row
		/// and then still goes on to the accelerator lookup. Return pressed inside a tool strip
		/// goes straight to the base class. Every other key is routed through the accelerator table
		/// to PaneView, and falls back to the base class when no command handles it.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// The key is consumed even when either segment editor is missing. Focus moves to the
			// source editor if the target has keyboard focus, and to the target editor otherwise.
			if (keyData == (Keys.Control | Keys.G)) // Show glossary sidebar.
			{
				if (PaneView.SegmentTable.TargetSegmentEditor != null && PaneView.SegmentTable.SourceSegmentEditor != null)
				{
					if (PaneView.SegmentTable.TargetSegmentEditor.TextBox.IsKeyboardFocused)
					{
						PaneView.SegmentTable.SourceSegmentEditor.TextBox.Focus();
					}
					else
					{
						PaneView.SegmentTable.TargetSegmentEditor.TextBox.Focus();
					}
				}

				return true;
			}
			
			if (keyData == (Keys.Control | Keys.W)) // Close consistency check errors.
			{
				if (ToolStrips != null)
				{
					// Only the first strip in ToolStrips.Values is scanned. Every
					// StyleToolStripDropDownButton on it is clicked.
					foreach (var strip in from strip in ToolStrips.Values.First().Items.Cast<ToolStripItem>()
					                      let button = strip as StyleToolStripDropDownButton
					                      where button != null
					                      select button)
					{
						strip.PerformClick();
					}
				}

				return true;
			}
			
			// There is no return here, so after all rows are selected the key continues to the
			// checks below.
			if (keyData == (Keys.Control | Keys.A))
			{
				PaneView.SegmentTableSelectAll();
			}
			
			if (keyData == Keys.F11) // Quick Character Insert for XML Text Kit
			{
				CommandRouter.TryInvoke(this, this, new TextInsertQuickCharacterCommand());
				return true;
			}
			
			// Return typed in a tool strip, such as a search box, goes to the base handling rather
			// than to an accelerator command.
			if (keyData == Keys.Return && ToolStrips != null && ToolStrips.Values.Any(strip => strip.ContainsFocus)) // User hits return on TM search window
			{
				return base.ProcessCmdKey(ref msg, keyData);
			}

			var accelCommand = LookupAccelerator(keyData);

			// The base class sees the key when no accelerator is bound or when routing the bound
			// command fails.
			return (accelCommand != null && CommandRouter.TryInvoke(PaneView, this, accelCommand)) || base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// With no selected rows, Original is cleared unless InSelection is set. With exactly one
		/// row, suggestions and notes are reloaded, and focused is passed on to LoadNotes. With two
		/// or more rows nothing is reloaded.
		/// </summary>
		public virtual void SourceTargetSegment_SelectionChanged(object focused)
		{
			if (SegmentTable.SelectedRows.Count == 0)
			{
				if (!InSelection)
				{
					Original = TokenizedString.Empty;
				}
			}
			else if (SegmentTable.SelectedRows.Count == 1)
			{
				PaneView.LoadSuggestions(true);
				PaneView.LoadNotes(focused);
			}
		}

		/// <summary>
		/// Runs both for command updates (cc.InUpdate, where handlers set Enabled or Checked) and
		/// for execution. Each handler below checks InUpdate first. Commands not listed go to the
		/// base editor.
		/// </summary>
		public override bool OnCommand(CommandContext cc)
		{
			if (cc.Command is MenuTranslationStatusCommand)
			{
				return OnMenuTranslationStatusCommand(cc);
			}

			if (cc.Command is EditJoinSegmentsCommand)
			{
				return OnEditJoinSegmentsCommand(cc);
			}

			if (cc.Command is EditSplitSegmentCommand)
			{
				return OnEditSplitSegmentCommand(cc);
			}

			if (cc.Command is EditClearTargetSegmentCommand)
			{
				return OnEditClearTargetSegmentCommand(cc);
			}

			if (cc.Command is EditAddTranslationNoteCommand)
			{
				return OnEditAddTranslationNoteCommand(cc);
			}

			if (cc.Command is ToolsSpellCheckIgnoredWordsDialogCommand)
			{
				return OnToolsSpellCheckIgnoredWordsDialogCommand(cc);
			}

			if (cc.Command is ToolsSpellCheckWhileTypingCommand)
			{
				return OnToolsSpellCheckWhileTypingCommand(cc);
			}

			if (cc.Command is FileReloadCommand)
			{
				return OnFileReloadCommand(cc);
			}

			if (cc.Command is FormatTextStyleCommand)
			{
				return OnFormatTextStyleCommand(cc);
			}

			if (cc.Command is ToolsSuggestFileStringsCommand)
			{
				return OnToolsSuggestFileStringsCommand(cc);
			}

			return base.OnCommand(cc);
		}

		/// <summary>
		/// During an update it only defers to the base class. On execution it reopens CurrentUrl
		/// from storage and rebuilds the segment rows with LoadNodes before the base handler runs.
		/// </summary>
		protected override bool OnFileReloadCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				return base.OnFileReloadCommand(cc);
			}

			Open1(CurrentUrl);
			LoadNodes();
			return base.OnFileReloadCommand(cc);
		}

		#region OnCommand Functions

		#region File Menu

		/// <summary>
		/// Enabled only when the project has a memory controller with at least one connection. On
		/// execution, dirty contained editors and this editor are saved first, so the dialog works
		/// on the stored file. A cancelled dialog returns without reloading; otherwise the file is
		/// reloaded so the grid shows the rewritten targets.
		/// </summary>
		protected bool OnToolsSuggestFileStringsCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = Project != null && Project.ProjectTMController != null && Project.ProjectTMController.TMConnections.Count > 0;
				return true;
			}

			if (!SaveDirtyContainedEditors())
			{
				cc.Aborted = true;
				return true;
			}

			if (Project.ProjectTMController == null)
			{
				cc.Aborted = true;
				UA.ReportException("No Translation Memory is specified.");
				return true;
			}

			SaveDirtyEditor();

			using (var dialog = new SuggestFileProgressDialog(Project, CurrentUrl))
			{
				dialog.TranslationMemory = Project.ProjectTMController;
				DialogResult res = dialog.Run(this);
				if (res == DialogResult.Cancel)
				{
					return true;
				}
			}


			CommandRouter.TryInvoke(this, this, new FileReloadCommand());

			return true;
		}

		#endregion

		#region Tools Menu

		protected virtual bool OnToolsSpellCheckWhileTypingCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				// TargetLanguage is tested first because the CanSpellCheck getter throws
				// ArgumentNullException when TargetLanguage is null.
				cc.Enabled = TargetLanguage != null && CanSpellCheck;

				cc.Checked = cc.Enabled && TorbeTraSpellCheckEnabled;

				return true;
			}

			// The setter also pushes the new value to the segment table and to the registry.
			TorbeTraSpellCheckEnabled = !TorbeTraSpellCheckEnabled;

			return true;
		}

		/// <summary>
		/// The dialog edits a new dictionary built from the string form of the current ignored
		/// words. The table receives it only on OK, so a cancel leaves its list unchanged.
		/// </summary>
		protected virtual bool OnToolsSpellCheckIgnoredWordsDialogCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = true;
				return true;
			}

			using (var ignoredWordsDialog = new IgnoredWordsDialog())
			{
				var ignoredWords = new IgnoredWordsDictionary(SegmentTable.IgnoredWords.ToString());
				ignoredWordsDialog.IgnoredWordsDictionary = ignoredWords;

				DialogResult res = ignoredWordsDialog.Run(this);
				if (res == DialogResult.OK)
				{
					SegmentTable.IgnoredWords = ignoredWords;
				}
			}

			return true;
		}

		#endregion

		#region Edit Menu

		/// <summary>
		/// Here joining is always disabled and does nothing. Subclasses can override it;
		/// CanJoinSelection gives the test they can use.
		/// </summary>
		protected virtual bool OnEditJoinSegmentsCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = false;
				return true;
			}

			return true;
		}

		/// <summary>
		/// Here splitting is always disabled and does nothing, so subclasses can override it.
		/// </summary>
		protected virtual bool OnEditSplitSegmentCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = false;
				return true;
			}

			return true;
		}

		/// <summary>
		/// Empties the target (SecondVariant) of every selected row. It assigns the value directly,
		/// not through RunSetOperation.
		/// </summary>
		protected virtual bool OnEditClearTargetSegmentCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = true;
				return true;
			}

			foreach (TranslationUnit seg in SegmentTable.SelectedRows)
			{
				seg.SecondVariant.TokenizedString = TokenizedString.Empty;
			}

			return true;
		}

		/// <summary>
		/// Reuses the selection-change path with "comment" as the focus target, so the notes pane
		/// loads for the selected row. This happens only when exactly one row is selected.
		/// </summary>
		protected virtual bool OnEditAddTranslationNoteCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = true;
				return true;
			}

			SourceTargetSegment_SelectionChanged("comment");

			return true;
		}

		#endregion

		#region Tools Menu

		/// <summary>
		/// Each menu item passes its status as cc.Argument. A missing argument, or a file with no
		/// recorded status, counts as Untranslated. Setting a status writes it to the project first
		/// and then calls Save. Save can still refuse because of segment errors, and the project
		/// status stays changed in that case.
		/// </summary>
		protected virtual bool OnMenuTranslationStatusCommand(CommandContext cc)
		{
			if (CurrentUrl == null)
			{
				return true;
			}

			#region Translation File Status

			var statusItem = (FileTranslationStatus)cc.Argument ?? FileTranslationStatus.Untranslated;
			FileTranslationStatus currentStatus = (Project.GetTranslationStatus(CurrentUrl)) ?? FileTranslationStatus.Untranslated;

			if (cc.InUpdate)
			{
				// The menu is disabled while the file's status is SentForTranslation, so its items
				// cannot be changed then.
				cc.Enabled = !FileTranslationStatus.SentForTranslation.Equals(currentStatus);

				cc.Checked = statusItem.Equals(currentStatus);

				cc.Value = currentStatus;

				// The item list is built from TranslationProperties: each key becomes a status
				// code and each value becomes the label shown.
				if (cc.LoadNewItems)
				{
					var statusItemList = new DialogItemList();

					foreach (KeyValuePair<string, string> pair in TranslationPropertiesDialogPage.TranslationProperties)
					{
						statusItemList.Add(new DialogItem(FileTranslationStatus.StatusWithCode(pair.Key), pair.Value));
					}

					cc.Items = statusItemList;
				}
			}
			else
			{
				Project.SetTranslationStatus(CurrentUrl, statusItem);
				Save();
			}

			#endregion

			return true;
		}

		/// <summary>
		/// A read-only editor returns false, leaving the command unhandled for both update and
		/// execution. Choosing the default text entry yields an empty key. The current selection's
		/// formatting is then cleared. An empty selection gets an empty Run at the caret with the
		/// chosen style, and that Run is selected. A non-empty selection gets the style applied to
		/// it. With the default entry and text selected, only the formatting is cleared.
		/// </summary>
		protected bool OnFormatTextStyleCommand(CommandContext cc)
		{
			if (ReadOnly)
			{
				return false;
			}

			if (cc.InUpdate)
			{
				// Enabled only when tags are not shown as text (Lingo/ShowTags is false), a
				// segment with at least one inline style is selected, and the pane is visible.
				cc.Enabled = !Registry.Shared.GetBool("Lingo/ShowTags", false) &&
							 SegmentTable != null &&
							 SegmentTable.SelectedSegmentControl != null &&
							 SegmentTable.SelectedSegmentControl.TextBox.InlineStyles != null &&
							 SegmentTable.SelectedSegmentControl.TextBox.InlineStyles.Count > 0 &&
							 PaneView.Visible;

				if (cc.Enabled)
				{
					//Load the inline tags available for the selected segment
					if (SegmentTable.ReloadStyles)
					{
						// The list is rebuilt only when the table flags ReloadStyles. Clearing the
						// flag makes later updates keep the same list.
						cc.Items = SegmentTable.SelectedSegmentControl.TextBox.InlineStyles.GetStyleListBoxItems();
						SegmentTable.ReloadStyles = false;
					}

					//Select the style or styles applied to the selected text
					cc.Value =  SegmentTable.SelectedSegmentControl.TextBox.InlineStyles.SelectedStyleNameFromTextRange(SegmentTable.SelectedSegmentControl.TextBox.Selection);
				}

				return true;
			}
			else
			{
				if (cc.Argument == null)
				{
					return true;
				}
				//Previous styles selected, just return
				string inlineType = cc.Argument.ToString();
				if (cc.Value != null && inlineType == cc.Value.ToString())
				{
					return true;
				}

				//The default text was selected, just take an empty string for the key
				if (inlineType == SharedStrings.DefaultText)
				{
					inlineType = string.Empty;
				}

				var inlineWYSIWYG = new InlineWYSIWYG();

				System.Windows.Input.Keyboard.Focus(SegmentTable.SelectedSegmentControl.TextBox);

				SegmentTable.SelectedSegmentControl.TextBox.Selection.ClearAllProperties();

				// Cursor is in an empty space (new).
				if (string.IsNullOrEmpty(SegmentTable.SelectedSegmentControl.TextBox.Selection.Text))
				{
					// The empty Run is inserted at the caret, so anything typed next lands inside
					// the styled run.
					var run = new System.Windows.Documents.Run("", SegmentTable.SelectedSegmentControl.TextBox.Selection.Start);

					if (inlineType != "")
					{
						int style = InlineStyleNumber(inlineType);
						inlineWYSIWYG.mCurrentTags.Add(SegmentTable.SelectedSegmentControl.TextBox.InlineStyles[style]);
						inlineWYSIWYG.mActiveStyles.Add(style);

						//Format the new run to match the style selected
						inlineWYSIWYG.ApplyCurrentTags(run);
					}

					//Select it
					SegmentTable.SelectedSegmentControl.TextBox.Selection.Select(run.ElementStart, run.ElementEnd);
				}
				//Actual Text was selected (apply)
				else if (inlineType != "")
				{
					inlineWYSIWYG.ApplyTagsSelection(SegmentTable.SelectedSegmentControl.TextBox.Selection, SegmentTable.SelectedSegmentControl.TextBox.InlineStyles[InlineStyleNumber(inlineType)]);
				}
			}

			return true;
		}

		/// <summary>The number of the inline style that inlineType names: the digits before its dash, or its first character.</summary>
		static int InlineStyleNumber(string inlineType)
		{
			// Example: "3-Bold" gives 3. "7" gives 7. "12" has no dash and gives 1, because only
			// the first character is parsed.
			int dashIndex = inlineType.IndexOf('-');
			return int.Parse(dashIndex > 0 ? inlineType.Substring(0, dashIndex) : inlineType[0] + "");
		}

		#endregion

		#endregion

		/// <summary>
		/// Set by Init through CreatePaneView. Members that use it must run after Init.
		/// </summary>
		protected BaseLingoEditorPaneView PaneView { get; private set; }

		public LingoProject Project { get; protected set; }

		/// <summary>
		/// Reads "SpellCheck" from the editor registry, defaulting to true. The setter updates the
		/// live segment table before storing the value, so it needs PaneView to exist.
		/// </summary>
		public bool TorbeTraSpellCheckEnabled
		{
			get
			{
				return Registry.GetBool("SpellCheck", true);
			}

			set
			{
				PaneView.SegmentTable.CanSpellCheck = value;

				Registry.Set("SpellCheck", value);
			}
		}

		/// <summary>
		/// Caches the CanSpellCheck answer. It stays null until the first successful read, and
		/// nothing in this class resets it.
		/// </summary>
		private bool? mCanSpellCheck;
		/// <summary>
		/// No entry for the language gives false. A language has a dictionary if its entry lists
		/// SSCE dictionaries or the dictionary controller has one for its code. Otherwise its
		/// neutral parent dictionaries are appended to its entry's SSCEDictionaries and the answer
		/// is true; with none, it is false. A false answer also turns the spell-check setting off.
		/// </summary>
		public bool CanSpellCheck
		{
			get
			{
				if (mCanSpellCheck.HasValue)
				{
					return mCanSpellCheck.Value;
				}

				if (TargetLanguage != null)
				{
					var code = XmlLanguageManager.Shared[TargetLanguage];

					if (code == null)
					{
						mCanSpellCheck = false;
					}
					else
					{
						var controller = DictionaryController.GetInstance();

						bool codeHasDictionary = ((code.SSCEDictionaries != null) && (code.SSCEDictionaries.Count > 0)) || (controller.GetDictionary(code.Code) != null);
						if (!codeHasDictionary)
						{
							var dictionaryList = code.NeutralParentDictionaries;
							if (dictionaryList != null && dictionaryList.Count > 0)
							{
								foreach (var dict in dictionaryList)
								{
									code.SSCEDictionaries.Add(dict);
								}
								mCanSpellCheck = true;
							}
							else
							{
								mCanSpellCheck = false;
							}
						}
						else
						{
							mCanSpellCheck = true;
						}
					}

					if (!mCanSpellCheck.Value)
					{
						TorbeTraSpellCheckEnabled = false;
					}
				}
				else
				{
					// Throws when TargetLanguage is null. Nothing is cached in that case, so the
					// next read tries again.
					throw new ArgumentNullException("TargetLanguage");
				}

				return mCanSpellCheck.Value;
			}
		}

		/// <summary>
		/// Needs at least two selected rows. Rows without an XLIFF unit are ignored, and the rest
		/// are grouped by unit ID. The result is true only when exactly one group remains. Example:
		/// two rows of unit u5 plus one row with no unit gives true; rows from u5 and u6 give
		/// false.
		/// </summary>
		protected bool CanJoinSelection
		{
			get
			{
				if (SegmentTable == null || SegmentTable.SelectedRows.Count < 2)
				{
					return false;
				}

				var xliffIDs =
					from p in SegmentTable.SelectedRows.OfType<SourceTargetPair>()
					where p.XliffTranslationUnit != null
					group p by p.XliffTranslationUnit.ID into g
					select new { ID = g.Key, Count = g.Count() };

				return xliffIDs.Count() == 1;
			}
		}

		#region Table Accessor

		/// <summary>
		/// Defaults to the project's source language; subclasses can override it.
		/// </summary>
		public virtual string SourceLanguage
		{
			get
			{
				return Project.SourceLanguage;
			}
		}

		/// <summary>
		/// Defaults to the project's language; CanSpellCheck throws when this is null.
		/// </summary>
		public virtual string TargetLanguage
		{
			get
			{
				return Project.Language;
			}
		}

		/// <summary>
		/// Assigned in Init only outside worker mode, and set back to null in OnFormClosed. For
		/// these reasons many members test it for null.
		/// </summary>
		public BaseLingoGVPaneView SegmentTable { get; set; }

		#endregion

		#region ISegmentManipulator

		// The rows of a Lingo editor are the segments of its file: no row is blank or added blank.
		public void AddBlankRows(int count)
		{
			throw new NotSupportedException();
		}

		public int RemoveBlankRows()
		{
			throw new NotSupportedException();
		}

		#endregion

		#region Correct Document

		public ILingoTranslationMemoryDatabaseWrapper DatabaseWrapper { get; set; }

		public XmlDocument DatabaseDocument { get; set; }

		#endregion

		/// <summary>
		/// Must be non-null before SaveToMemory runs.
		/// </summary>
		public XmlDocument Document { get; set; }

		#region Translated Segment Container

		/// <summary>
		/// Forwards to the pane view. InsertTranslation writes this value into the selected target
		/// and propagates it.
		/// </summary>
		protected ITokenizedString NewTranslation
		{
			get
			{
				return PaneView.NewTranslation;
			}

			set
			{
				PaneView.NewTranslation = value;
			}
		}

		#endregion

		#region Source Column Container

		/// <summary>
		/// Forwards to the pane view. It is set to Empty when the selection becomes empty.
		/// </summary>
		protected ITokenizedString Original
		{
			get
			{
				return PaneView.Original;
			}

			set
			{
				PaneView.Original = value;
			}
		}

		#endregion

		#region Accept Fuzzy Threshold

		/// <summary>
		/// Returns 100 without a project. The memory completion handler writes a suggestion only
		/// when its rank is at least this value. So with 100, only exact matches or higher are
		/// written.
		/// </summary>
		protected int AcceptFuzzyThreshold
		{
			get
			{
				if (Project != null)
				{
					return Project.AcceptFuzzyThreshold;
				}

				return 100;
			}
		}

		#endregion

		#region Suggestion Cache

		/// <summary>
		/// Keys are the previous display string, the current comparison string and the next display
		/// string, joined by single spaces. For example, "Intro", "save file" and "Next" give
		/// "Intro save file Next". Values hold memory results, with machine-translation results
		/// added to them.
		/// </summary>
		internal IDictionary<string, IList<ITranslationSuggestion>> TranslationCache { get; set; }

		#endregion

		public override string RegistryRoot
		{
			get
			{
				return "LingoEditor";
			}
		}

		public override string TypeLabel
		{
			get
			{
				return "Translation Editor";
			}
		}

		#region SourceSegments Property

		/// <summary>
		/// A lazy query over SegmentTable.Pairs, so each enumeration reads the table again in row
		/// order. An item's position in the sequence is its row index.
		/// </summary>
		public virtual IEnumerable<KeyValuePair<SourceTargetPair, ITokenizedString>> SourceSegments
		{
			get
			{
				return from SourceTargetPair item in SegmentTable.Pairs select new KeyValuePair<SourceTargetPair, ITokenizedString>(item, item.SourceSegment.TokenizedString);
			}
		}

		#endregion

		#region TargetSegments Property

		/// <summary>
		/// Lazy like SourceSegments, with the target text of each pair in row order.
		/// </summary>
		public virtual IEnumerable<KeyValuePair<SourceTargetPair, ITokenizedString>> TargetSegments
		{
			get
			{
				return from SourceTargetPair item in SegmentTable.Pairs select new KeyValuePair<SourceTargetPair, ITokenizedString>(item, item.TargetSegment.TokenizedString);
			}
		}

		#endregion

		public virtual bool IsXml
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The project can be null here; OnOpened then takes it from RootEditor. PaneView and
		/// SegmentTable do not exist until Init.
		/// </summary>
		protected LingoEditor(LingoProject proj)
		{
			Project = proj;

			EnableInfoBar = true;
			HelpSystemCSHID = "Translation_Editor";

			TranslationCache = new Dictionary<string, IList<ITranslationSuggestion>>();
		}

		protected override void InitInfoBar()
		{
			var text = new StringBuilder();
			// The five notes are separated by newlines, and the last has none.
			text.Append("Note 1: Default status colors can be changed in Options dialog (Green = Context/101%; Blue = Exact/100%; Yellow = Repetition; Pink = Fuzzy; Gray = Confirmed).\n");
			text.Append("Note 2: Right-click segments for useful context menus (e.g., confirm, add note, clear segment).\n");
			text.Append("Note 3: Use the Inline style(s) field in the local toolbar to apply inline formatting (e.g., bold, italics) from the source.\n");
			text.Append("Note 4: Although index keywords and concepts may appear in content files, they are not translated in those same files. For example, to translate all index keywords, open the Index.liindexmap file from the File List window pane.\n");
			text.Append("Note 5: In order to join segments they must be part of the same translation unit (e.g., same paragraph, same list item). If you select segments that are not part of the same translation unit, the join option is disabled.");

			InfoBar.InfoText = text.ToString();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// UI updates are disabled before background workers are aborted and the pane view
				// is disposed. The counter is not decremented here.
				++DisableUIUpdates;

				AbortBackgroundWorkers();

				if (PaneView != null)
					PaneView.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// The first suggestion decides where deletion happens, so the list must not be empty. An
		/// empty TmSource deletes from every writable connection; otherwise only from the
		/// connection at its TMSourceUrl. Every cached list then drops entries whose source and
		/// target both match a deleted suggestion.
		/// </summary>
		internal void DeleteTranslations(IEnumerable<ITranslationSuggestion> translations)
		{
			List<ITranslationSuggestion> translist = translations.ToList();
			if (translist[0].TmSource == "")
			{
				foreach (ITranslationMemoryConnection connection in Project.ProjectTMController.TMConnections)
				{
					if (connection.IsReadOnly)
					{
						continue;
					}

					Project.ProjectTMController.Delete(translist, connection.ConnectionUrl);
				}
			}
			else
			{
				Project.ProjectTMController.Delete(translist, new Url(translist[0].TMSourceUrl));
			}

			// Remove translation from Cache.
			foreach (ITranslationSuggestion trans in translist)
			{
				for (int i = 0; i < TranslationCache.Keys.Count; i++)
				{
					// Each key is assigned a new value but no key is added or removed, so the
					// count stays fixed while the loop runs.
					string key = TranslationCache.Keys.ElementAt(i);

					TranslationCache[key] = TranslationCache[key].Where(ts => !ts.SourceSegment.Equals(trans.SourceSegment) || !ts.TargetSegment.Equals(trans.TargetSegment)).ToList();
				}
			}
		}

		public Dictionary<int, SegmentStatus> InsertTranslation()
		{
			// Propagates only when the project's AutoPropagateCurrent is on; it is off without a
			// project.
			return InsertTranslation(Project != null && Project.AutoPropagateCurrent);
		}

		/// <summary>
		/// Handles paths of exactly four tokens, where token 1 is a row index and token 3 is the
		/// field. For example, tokens with "4" and "Source" return row 4's source. An unknown field
		/// with four tokens returns defValue without asking the base class. Paths of any other
		/// length go to the base class.
		/// </summary>
		public override object TryGetProperty(PropertyPath path, object defValue)
		{
			if (path != null && path.Count == 4)
			{
				switch (path.Tokens[3])
				{
					case "Translation":
						return SegmentTable.Pairs[int.Parse(path.Tokens[1])].TargetSegment.TokenizedString;

					case "Source":
						return SegmentTable.Pairs[int.Parse(path.Tokens[1])].SourceSegment.TokenizedString;

					case "SegmentStatus":
						return SegmentTable.Pairs[int.Parse(path.Tokens[1])].TargetSegment.Status;

					default:
						return defValue;
				}
			}
			return base.TryGetProperty(path, defValue);
		}

		/// <summary>
		/// Ignores a null value, and ignores any change made while an operation is running if the
		/// table's DisableOps is 0. Token 1 is parsed as the row and token 3 names the field.
		/// Source changes only reach TranslationUnits and never Pairs.
		/// </summary>
		public override void SetFileProperty(IUrl file, PropertyPath path, object val)
		{
			if (val == null || (OperationManager.CurrentOperation != null && SegmentTable.DisableOps == 0))
			{
				return;
			}

			int row = int.Parse(path.Tokens[1]);

			switch (path.Tokens[3])
			{

				case "Translation": // ITokenizedString
					// When Pairs exists and the target differs, the change goes through an
					// undoable set operation. Otherwise, if TranslationUnits exists and its target
					// (index 1) differs, it is written there directly.
					if (SegmentTable.Pairs != null && !SegmentTable.Pairs[row].TargetSegment.TokenizedString.Equals(val))
					{
						bool bWasEnabled = false;
						// RunSetOperation needs DisableOps at 0 to record the change. With a value
						// of 1 it drops to 0 for the call and then goes back to 1.
						if (SegmentTable.DisableOps > 0)
						{
							SegmentTable.DisableOps = 0;
							bWasEnabled = true;
						}

						SegmentTable.RunSetOperation(row, "Translation", val, null);

						if (bWasEnabled)
						{
							SegmentTable.DisableOps++;
						}
					}
					else if (SegmentTable.TranslationUnits != null && !SegmentTable.TranslationUnits[row][1].TokenizedString.Equals(val))
					{
						SegmentTable.TranslationUnits[row][1].TokenizedString = val as ITokenizedString;
					}

					break;

				case "Source": // ITokenizedString
					if (SegmentTable.TranslationUnits != null && !SegmentTable.TranslationUnits[row][0].TokenizedString.Equals(val))
					{
						SegmentTable.TranslationUnits[row][0].TokenizedString = val as ITokenizedString;
					}

					break;

				case "SegmentStatus": // SegmentStatus
					// Status changes use the same DisableOps handling as translations, so the
					// change is recorded as an operation.
					if (!SegmentTable.Pairs[row].TargetSegment.Status.Equals(val))
					{
						bool bWasEnabled = false;
						if (SegmentTable.DisableOps > 0)
						{
							bWasEnabled = true;
							SegmentTable.DisableOps = 0;
						}

						SegmentTable.RunSetOperation(row, "SegmentStatus", val, null);

						if (bWasEnabled)
						{
							SegmentTable.DisableOps++;
						}
					}

					break;
			}
		}

		/// <summary>
		/// Does nothing unless exactly one row is selected. The returned map pairs row indexes with
		/// statuses, which the caller applies with AcceptTranslation. The selected row is set to
		/// Confirmed unless it already is. With propagate, every other row with the same source
		/// comparison string may receive the translation and a status.
		/// </summary>
		public virtual Dictionary<int, SegmentStatus> InsertTranslation(bool propagate)
		{
			var retDict = new Dictionary<int, SegmentStatus>();

			if (SegmentTable.SelectedRows.Count != 1)
			{
				return retDict;
			}

			var origPair = SegmentTable.Pairs[SegmentTable.FirstSelectedRowIndex];
			int origIndex = SegmentTable.FirstSelectedRowIndex;
			// Display strings of the neighbouring rows, or "" at the first and last rows. They are
			// used to tell an in-context repetition from a plain one.
			string prevStr = SegmentTable.FirstSelectedRowIndex - 1 >= 0 ? SegmentTable.Pairs[SegmentTable.FirstSelectedRowIndex - 1].SourceSegment.DisplayString : "";
			string postStr = SegmentTable.FirstSelectedRowIndex + 1 < SegmentTable.Pairs.Count ? SegmentTable.Pairs[SegmentTable.FirstSelectedRowIndex + 1].SourceSegment.DisplayString : "";
			var origTranslation = origPair.TargetSegment.TokenizedString;

			if (!NewTranslation.Equals(origTranslation))
			{
				SegmentTable.RunSetOperation(origIndex, "Translation", NewTranslation, this);
			}

			var origStatus = origPair.TargetSegment.Status;
			if (origStatus != SegmentStatus.Confirmed)
			{
				//If the segment isn't marked as confirmed, confirm it
				retDict.Add(origIndex, SegmentStatus.Confirmed);
			}

			if (propagate)
			{
				var sourceTokens = origPair.SourceSegment.TokenizedString;

				int currentIndex = 0;
				//Check the source segment to replace with approved/confirmed translation.
				foreach (KeyValuePair<SourceTargetPair, ITokenizedString> segment in SourceSegments)
				{
					if (segment.Value.ComparisonString == sourceTokens.ComparisonString && segment.Key.SegNumber != origPair.SegNumber)
					{
						// The target is overwritten only when TM/UpdateSegments is on or the
						// target is empty. The source's tokens are applied to NewTranslation
						// first. A status is still recorded when the target is not overwritten.
						if (Registry.Shared.GetBool("TM/UpdateSegments", false) || string.IsNullOrEmpty(segment.Key.TargetSegment.TokenizedString.ComparisonString))
							SegmentTable.RunSetOperation(currentIndex, "Translation", segment.Value.ApplyTokensTo(NewTranslation), this);

						// Here SegNumber is taken as row index plus one. The previous row is
						// therefore Pairs[SegNumber - 2] and the next is Pairs[SegNumber]. For
						// example, SegNumber 5 reads Pairs[3] and Pairs[5]. SegNumber 1 has no
						// previous row, and the last segment has no next row.
						string propPrevStr = (segment.Key.SegNumber - 1) > 0 ? SegmentTable.Pairs[segment.Key.SegNumber - 2].SourceSegment.DisplayString : "";
						string propPostStr = segment.Key.SegNumber < SegmentTable.Pairs.Count ? SegmentTable.Pairs[segment.Key.SegNumber].SourceSegment.DisplayString : "";

						if (segment.Key.TargetSegment.Status != SegmentStatus.Confirmed)
						{
							//Check to make sure both the preceding and following segment are the same.
							if (prevStr.ToLowerInvariant() == propPrevStr.ToLowerInvariant() && postStr.ToLowerInvariant() == propPostStr.ToLowerInvariant())
							{
								retDict[currentIndex] = SegmentStatus.Edit;
							}
							else
							{
								retDict[currentIndex] = SegmentStatus.Repetition;
							}
						}
					}
					currentIndex++;
				}
			}

			return retDict;
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// The base class handles the close first. Then the table is disposed and set to null,
			// and worker completions arriving later return early.
			base.OnFormClosed(e);

			if (SegmentTable != null)
			{
				SegmentTable.Dispose();
				SegmentTable = null;
			}
		}

		#region AcceptTranslation

		/// <summary>
		/// Each status is applied as an undoable set operation with this editor as the source, in
		/// the order the pairs are enumerated.
		/// </summary>
		public virtual void AcceptTranslation(IEnumerable<KeyValuePair<int, SegmentStatus>> updated)
		{
			foreach (KeyValuePair<int, SegmentStatus> upd in updated)
			{
				SegmentTable.RunSetOperation(upd.Key, "SegmentStatus", upd.Value, this);
			}
		}

		#endregion

		protected override void BuildStandardToolStripItems(ToolStrip strip)
		{
			// The type label appears only when there is no menu strip to show it.
			if (!CanUseMenuStrip && TypeLabel != null)
			{
				Command.AddLabelTo(strip, TypeLabel);
				Command.AddSeparatorTo(strip);
			}

			if (EnableInfoBar)
			{
				new ViewToggleShowInfoBarCommand().AddTo(this, strip);
				Command.AddSeparatorTo(strip);
			}

			new ToolsUploadStringsCommand().AddTo(this, strip);
			new ToolsUploadAllStringsCommand().AddTo(this, strip);

			if (SupportsTermbase)
			{
				new ToolsUploadTermbaseTermCommand().AddTo(this, strip);
				Command.AddSeparatorTo(strip);
			}

			new MenuTranslationStatusCommand().AddTo(this, strip);

			new ToolsUploadTermbaseTermCommand().AddTo(this, strip);
			Command.AddSeparatorTo(strip);

			new EditSplitSegmentCommand().AddTo(this, strip);
			new EditJoinSegmentsCommand().AddTo(this, strip);

			Command.AddSeparatorTo(strip);
			// The label goes directly before the inline style control, whose items come from
			// OnFormatTextStyleCommand.
			Command.AddLabelTo(strip, "Inline style(s):");
			(new FormatTextStyleCommand()).AddTo(this, strip);
			Command.AddSeparatorTo(strip);

			new ToolsSuggestFileStringsCommand().AddTo(this, strip);
		}

		/// <summary>
		/// The main pane reuses the view created in Init rather than building a new one.
		/// </summary>
		protected override IPaneView NewPaneView(Pane pane)
		{
			if (pane.Name == "_MainView")
				return PaneView;

			return base.NewPaneView(pane);
		}

		#region Init

		/// <summary>
		/// Outside worker mode it builds the docks, info bar, status bar, tool strips, menu and
		/// accelerators, and loads settings. The pane view is always created and initialised, even
		/// for workers. SegmentTable and the context menu are assigned only outside worker mode, so
		/// a worker has PaneView but no SegmentTable. Without panes, the view is added directly to
		/// EditorBody at child index 0.
		/// </summary>
		public override void Init()
		{
			if (!IsWorker)
			{
				if (SupportsTermbase)
				{
					LoadTermbaseAdminController();
				}

				if (SupportsHyphenation)
				{
					LoadHyphenationController();
				}
				
				BuildDocks();
				BuildInfoBar();
				BuildStatusBar();
				BuildToolStrips();
				BuildMenu();

				BuildAcceleratorTable();

				if (!SkipLoadSettings)
				{
					LoadSettings();
					LoadSizeSettings();
				}

				if (CanUseNotifyIcon && !Modal && TopLevel)
				{
					BuildNotifyIcon();
				}

				ReloadToolStrips();
			}

			PaneView = CreatePaneView();
			PaneView.Dock = DockStyle.Fill;
			PaneView.Visible = true;
			PaneView.Init(this);
			// Passes the stored spell-check setting to the new segment table.
			PaneView.SegmentTable.CanSpellCheck = TorbeTraSpellCheckEnabled;

			if (!CanUsePanes)
			{
				EditorBody.Controls.Add(PaneView);
				EditorBody.Controls.SetChildIndex(PaneView, 0);
			}

			SuspendLayout();
			if (!IsWorker)
			{
				PaneView.ContextMenuStrip = Command.NewContextMenuStrip(this);
				BuildContextMenu(PaneView.ContextMenuStrip);
				SegmentTable = PaneView.SegmentTable;
			}

			ResumeLayout();
		}

		/// <summary>
		/// Subclasses can return their own pane view type; the default is LingoEditorPaneView.
		/// </summary>
		protected virtual BaseLingoEditorPaneView CreatePaneView()
		{
			return new LingoEditorPaneView();
		}

		/// <summary>
		/// After Init, commands go to the pane view first; before Init, they go to the editor
		/// itself.
		/// </summary>
		public override IResponder GetFirstResponder()
		{
			if (PaneView != null)
			{
				return PaneView;
			}

			return this;
		}

		#endregion

		/// <summary>
		/// Does nothing here; subclasses can override it.
		/// </summary>
		public virtual void InitiateUpdate()
		{
		}

		/// <summary>
		/// Rebuilds the segment rows; OnFileReloadCommand calls it after reopening the file.
		/// </summary>
		protected abstract void LoadNodes();

		/// <summary>
		/// Filled by InitCount with the project's segment count for the current file.
		/// </summary>
		protected virtual int Count { get; set; }

		protected virtual void BuildContextMenu(ToolStrip strip)
		{
			new EditCopySourceCommand().AddTo(this, strip);
			new EditRetrieveTagCommand().AddTo(this, strip);
			new EditRetrieveNumberCommand().AddTo(this, strip);
			new ToolsUploadTermbaseTermCommand().AddTo(this, strip);
			Command.AddSeparatorTo(strip);
			new ToolsUploadStringsCommand().AddTo(this, strip);
			new ToolsUploadAllStringsCommand().AddTo(this, strip);
			Command.AddSeparatorTo(strip);
			new EditJoinSegmentsCommand().AddTo(this, strip);
			new EditSplitSegmentCommand().AddTo(this, strip);
		}

		/// <summary>
		/// The first matching rule wins, so the order of the checks decides which editor opens a
		/// file. A null result means no translation editor fits the URL. Example: "a.png" with a
		/// property file but zero segments gives null. An OpenAs of "rtf" gives LingoXliffEditor,
		/// because that check comes before the office list.
		/// </summary>
		public static Editor CreateEditor(IUrl url, LingoProject project)
		{
			if (url.HasExtensionIn(LingoProject.OfficeDocumentExtensionList))
			{
				return new LingoOfficeFrameEditor(project);
			}
			
			if (url.HasExtensionIn("rtf"))
			{
				return new LingoOfficeFrameEditor(project);
			}
			
			// The "text" and "fixxml" open modes return null before any extension check runs.
			if (url.OpenAs == "text" || url.OpenAs == "fixxml")
			{
				return null;
			}

			if (url.OpenAs == null && url.HasExtensionIn("xml"))
			{
				// XML opened without an OpenAs mode is classified by its content, not only by its
				// extension.
				var ft = XmlDocumentWrapper.GetFileType(url);

				switch (ft)
				{
					case KnownXmlFileType.None:
						return null;

					case KnownXmlFileType.XliffFile:
					case KnownXmlFileType.CatapultTopicFile:
						return new LingoTopicEditor(project);

					case KnownXmlFileType.CatapultBrowseSequenceFile:
						return new LingoOfficeFrameEditor(project);

					case KnownXmlFileType.CatapultPageLayoutFile:
						return new LingoOfficeFrameEditor(project);

					default:
						// Any other XML type gets an XLIFF editor only when the file with the
						// XLIFF extension added exists. Otherwise the checks below continue.
						if (url.AddExtension(XliffFile.Extension).DoesFileExist())
						{
							return new LingoXliffEditor(project);
						}
						break;
				}
			}

			string openAs = url.OpenAs;

			// OpenAs is compared against the semicolon-separated topic extension list.
			if (!string.IsNullOrEmpty(openAs) && new StringList(CatapultTopicFile.ExtensionList, ';').Contains(openAs))
			{
				return new LingoTopicEditor(project);
			}

			if (url.HasExtensionIn(CatapultTopicFile.ExtensionList) || url.HasExtensionIn(CatapultSnippetFile.ExtensionList) || url.HasExtensionIn(CatapultMasterPageFile.ExtensionList))
			{
				return new LingoTopicEditor(project);
			}

			if (!string.IsNullOrEmpty(openAs))
			{
				#region Ask Type

				if (openAs == CatapultTargetFile.Extension)
				{
					return new LingoXliffEditor(project);
				}

				if (openAs == CatapultSkinFile.Extension)
				{
					return new LingoXliffEditor(project);
				}

				if (openAs == CatapultVariableSetFile.Extension)
				{
					return new LingoXliffEditor(project);
				}

				if (openAs == CatapultSearchFilterSetFile.Extension)
				{
					return new LingoXliffEditor(project);
				}

				if (openAs == CatapultTocFile.Extension)
				{
					return new LingoXliffEditor(project);
				}

				if (openAs == CatapultBrowseSequenceFile.Extension)
				{
					return new LingoXliffEditor(project);
				}

				if (openAs == CatapultGlossaryFile.Extension)
				{
					return new LingoXliffEditor(project);
				}

				if (openAs == CatapultAutoIndexFile.Extension)
				{
					return new LingoXliffEditor(project);
				}

				if (openAs == CatapultSynonymFile.Extension)
				{
					return new LingoXliffEditor(project);
				}

				if (openAs == CatapultIndexLinkFile.Extension)
				{
					return new LingoXliffEditor(project);
				}

				if (openAs == "mimov")
				{
					return new LingoXliffEditor(project);
				}

				if (openAs == "mcnews")
				{
					return new LingoXliffEditor(project);
				}

				if (openAs == "mcdraw")
				{
					return new LingoXliffEditor(project);
				}

				if (openAs == "mcstrings")
				{
					return new LingoXliffEditor(project);
				}

				if (openAs == "miprj")
				{
					return new LingoXliffEditor(project);
				}

				if (openAs == "resx")
				{
					return new LingoXliffEditor(project);
				}

				if (openAs == "txt")
				{
					return new LingoXliffEditor(project);
				}

				if (openAs == "rtf")
				{
					return new LingoXliffEditor(project);
				}

				if (openAs == CatapultCssFile.Extension)
				{
					return new LingoXliffEditor(project);
				}

                if (openAs == XliffFile.Extension)
                {
                    return new LingoXliffEditor(project);
                }

				if (openAs == "doc" || openAs == "docx" || openAs == "rtf" || openAs == "ppt" || openAs == "pptx" || openAs == "mif" || openAs == "fm" || openAs == "book")
				{
					return new LingoOfficeFrameEditor(project);
				}

				if (openAs == CatapultPageLayoutFile.Extension)
				{
					return new LingoXliffEditor(project);
				}
				#endregion
			}

			if (url.HasExtensionIn(XliffFile.ExtensionList))
			{
				return new LingoXliffEditor(project);
			}

			if (url.HasExtensionIn(("mif;fm;book")))
			{
				return new LingoOfficeFrameEditor(project);
			}

			// Images need an existing file-property file and at least one segment recorded in the
			// project.
			if (url.HasExtensionIn(LingoProject.ImageExtensionList) && FileSystem.Shared.GetFilePropertyFile(url).DoesFileExist())
			{
				if (project.LookupSegmentCount(url) != 0)
				{
					return new LingoPictureEditor(project);
				}

				return null;
			}

			if (openAs == LingoIndexStringMap.Extension || url.HasExtensionIn(LingoIndexStringMap.ExtensionList))
			{
				return new LingoIndexEditor(project);
			}

			if (openAs == LingoConceptStringMap.Extension || url.HasExtensionIn(LingoConceptStringMap.ExtensionList))
			{
				return new LingoConceptEditor(project);
			}

			// The last fallback opens an XLIFF editor when a file with ".xlf" added exists.
			if (url.AddExtension("xlf").DoesExist())
			{
				return new LingoXliffEditor(project);
			}

			return null;
		}

		/// <summary>
		/// Any node with a diff status other than None has its row reset to Default status through
		/// an undoable set operation.
		/// </summary>
		protected virtual void LoadDiff(XmlNode node, DataGridViewRow row)
		{
			XmlDiffStatus ds = XmlNodeWrapper.GetDiffStatus(node);

			if (ds != XmlDiffStatus.None)
			{
				SegmentTable.RunSetOperation(row.Index, "SegmentStatus", SegmentStatus.Default, this);
			}
		}

		/// <summary>
		/// Starts a memory worker whenever there is a memory controller, seeding its results with
		/// the cached list for the same context key. A machine-translation worker is skipped when
		/// the cached suggestions matching a provider name add up to the number of providers.
		/// Example: with 2 providers and one cached suggestion from each, no request is made.
		/// prevSeg and postSeg must not be null.
		/// </summary>
		public void CacheSuggestions(int rowIndex, ITokenizedString segment, ITokenizedString prevSeg, ITokenizedString postSeg)
		{
			ITokenizedString source = segment;

			if (Project.ProjectTMController != null)
			{
				var bw = new SuggestionBackgroundWorker(Project.ProjectTMController,
					rowIndex,
					SourceLanguage,
					source,
					prevSeg,
					postSeg,
					TargetLanguage);

				bw.RunWorkerCompleted += bw_RunWorkerCompleted;

				IList<ITranslationSuggestion> tempList;
				if (TranslationCache.TryGetValue(prevSeg.DisplayString + " " + source.ComparisonString + " " + postSeg.DisplayString, out tempList) && tempList.Count > 0)
				{
					bw.Results.AddRange(tempList);
				}

				StartBackgroundWorker(bw);
			}

			if (Project.ProjectMTController != null)
			{
				var bw = new MTSuggestionBackgroundWorker(Project.ProjectMTController,
					rowIndex,
					SourceLanguage,
					source,
					prevSeg,
					postSeg,
					TargetLanguage,
					ExecContext);

				bw.RunWorkerCompleted += bw_RunWorkerCompletedMT;

				IList<ITranslationSuggestion> tempList;

				if (TranslationCache.TryGetValue(prevSeg.DisplayString + " " + source.ComparisonString + " " + postSeg.DisplayString, out tempList) && tempList.Count > 0)
				{
					int countSources = 0;

					for (int i = 0; i < tempList.Count; i++)
					{
						for (int j = 0; j < Project.ProjectMTController.Wrappers.Count; j++)
						{
							if (tempList[i].TmSource == Project.ProjectMTController.Wrappers[j].MTProviderName())
							{
								countSources++;
								break;
							}
						}
					}

					if (countSources == Project.ProjectMTController.Wrappers.Count)
					{
						return;
					}
				}

				StartBackgroundWorker(bw);
			}
		}

		/// <summary>
		/// Returns without a memory controller, so this bulk path starts no machine-translation
		/// workers either. Each row gets its neighbours, with Empty at the edges. ElementAt and
		/// Count enumerate SourceSegments again on every call.
		/// </summary>
		protected void CacheSuggestions()
		{
			if (Project.ProjectTMController == null)
			{
				return;
			}

			int currentIndex = 0;
			foreach (KeyValuePair<SourceTargetPair, ITokenizedString> segment in SourceSegments)
			{
				ITokenizedString source = segment.Value;
				int rowIndex = currentIndex;

				CacheSuggestions(rowIndex, source,
					currentIndex - 1 >= 0 ? SourceSegments.ElementAt(currentIndex - 1).Value : TokenizedString.Empty,
					currentIndex + 1 < SourceSegments.Count() ? SourceSegments.ElementAt(currentIndex + 1).Value : TokenizedString.Empty);
				currentIndex++;
			}
		}

		/// <summary>
		/// Runs when a memory worker finishes. It returns if the table is gone or the row no longer
		/// exists. Results are cached under the row's context key, even when the list is empty. The
		/// top result is written only to an unconfirmed target whose match percent is below its
		/// rank and which is empty or still equals the source. Any error is reported rather than
		/// thrown.
		/// </summary>
		private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				if (SegmentTable == null)
				{
					return;
				}

				var bw = (SuggestionBackgroundWorker)sender;

				if (bw.RowIndex >= SegmentTable.RowCount)
				{
					return;
				}

				IList<ITranslationSuggestion> results = bw.Results;
				SegmentStatus status = SegmentTable.Pairs[bw.RowIndex].TargetSegment.Status;

				if (results != null)
				{
					TranslationCache[bw.PrevSegment.DisplayString + " " + bw.Segment.ComparisonString + " " + bw.PostSegment.DisplayString] = results;

					if (results.Count > 0)
					{
						//Only replace the data if it isn't confirmed, doesn't already have a legacy external TM fuzzy, and the cell is not translated.
						if (SegmentTable.Pairs[bw.RowIndex].TargetSegment.Status != SegmentStatus.Confirmed &&
							((int)SegmentTable.Pairs[bw.RowIndex].TargetSegment.MatchPercent < results[0].Rank) &&
							(SegmentTable.Pairs[bw.RowIndex].TargetSegment.TokenizedString.DisplayString == TokenizedString.Empty.DisplayString || SegmentTable.Pairs[bw.RowIndex].TargetSegment.TokenizedString.ComparisonString == SegmentTable.Pairs[bw.RowIndex].SourceSegment.TokenizedString.ComparisonString))
						{
							ITranslationSuggestion sugg = results[0];
							// Rank above 100 gives Edit, 100 gives Approved, and anything lower
							// stays Suggestion. Example: with the threshold at 100, rank 100 is
							// written as Approved and rank 95 is not written.
							var newStatus = SegmentStatus.Suggestion;
							
							if (sugg.Rank > 100)
							{
								newStatus = SegmentStatus.Edit;
							}
							else if (sugg.Rank == 100)
							{
								newStatus = SegmentStatus.Approved;
							}

							// status was read before this handler changed anything, so Confirmed
							// and Repetition rows keep their targets.
							switch (status)
							{
								case SegmentStatus.Confirmed:
								case SegmentStatus.Repetition:
									break;

								default:
									if (sugg.Rank >= AcceptFuzzyThreshold)
									{
										SegmentTable.RunSetOperation(bw.RowIndex, "Translation", SegmentTable.Pairs[bw.RowIndex].SourceSegment.TokenizedString.ApplyTokensTo(sugg.TargetSegment), this);
										SegmentTable.Pairs[bw.RowIndex].TargetSegment.Status = newStatus;
										SegmentTable.Pairs[bw.RowIndex].TargetSegment.MatchPercent = sugg.Rank;
									}

									break;
							}
						}
					}
					else if (SegmentTable.Pairs[bw.RowIndex].TargetSegment.Status == SegmentStatus.Fuzzy)
					{
						//Remove legacy fuzzies when unmatching.
						SegmentTable.Pairs[bw.RowIndex].TargetSegment.Status = SegmentStatus.Default;
					}

					// With no matches and TM/CopySource on, an empty target receives a copy of the
					// source.
					if (results.Count == 0)
					{
						if (Registry.Shared.GetBool("TM/CopySource", false) && SegmentTable.Pairs[bw.RowIndex].TargetSegment.TokenizedString.ComparisonString == "")
							//Copy original string
							SegmentTable.RunSetOperation(bw.RowIndex, "Translation", SegmentTable.Pairs[bw.RowIndex].SourceSegment.TokenizedString, this);
					}
				}
				else if (SegmentTable.Pairs[bw.RowIndex].TargetSegment.Status == SegmentStatus.Fuzzy)
				{
					//Remove legacy suggestions when unmatching.
					SegmentTable.Pairs[bw.RowIndex].TargetSegment.Status = SegmentStatus.Default;
				}

				// The suggestion pane is refreshed only for the first selected row; other rows
				// update only the cache.
				if (bw.RowIndex == SegmentTable.FirstSelectedRowIndex)
				{
					PaneView.LoadSuggestions(false);
				}
			}
			catch (Exception error)
			{
				UA.ReportException(error.StackTrace + " \n" + error.Message);
			}
		}

		/// <summary>
		/// Wraps each machine translation in a rank-0 suggestion. The cached list comes first, the
		/// new ones are added with Union, and the result is stored back. Unlike the memory handler,
		/// it never writes into the target.
		/// </summary>
		private void bw_RunWorkerCompletedMT(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				if (SegmentTable == null)
				{
					return;
				}

				var bw = (MTSuggestionBackgroundWorker)sender;

				if (bw.RowIndex >= SegmentTable.RowCount)
				{
					return;
				}

				Dictionary<ITokenizedString, string> mtresults = bw.Results;
				if (mtresults != null)
				{
					IList<ITranslationSuggestion> mtResults = new List<ITranslationSuggestion>();

					foreach (ITokenizedString key in mtresults.Keys)
					{
						mtResults.Add(new TranslationSuggestion(bw.Segment,
							key,
							"",
							"",
							0,
							mtresults[key]));
					}

					if (TranslationCache.ContainsKey(bw.PrevSegment.DisplayString + " " + bw.Segment.ComparisonString + " " + bw.PostSegment.DisplayString))
					{
						mtResults = TranslationCache[bw.PrevSegment.DisplayString + " " + bw.Segment.ComparisonString + " " + bw.PostSegment.DisplayString].Union(mtResults).ToList();
					}

					TranslationCache[bw.PrevSegment.DisplayString + " " + bw.Segment.ComparisonString + " " + bw.PostSegment.DisplayString] = mtResults;
				}

				if (bw.RowIndex == SegmentTable.FirstSelectedRowIndex)
				{
					PaneView.LoadSuggestions(false);
				}
			}
			catch (Exception error)
			{
				UA.ReportException(error.StackTrace + " \n" + error.Message);
			}
		}

		protected override void OnOpened()
		{
			// A project passed as null to the constructor is taken from the root editor here,
			// before anything reads it.
			if (Project == null)
			{
				Project = (LingoProject)RootEditor.GetCurrentProject();
			}

			// The segment count is looked up before the base class opens the file, and the data
			// loads afterwards.
			InitCount();
			base.OnOpened();

			LoadData();
		}

		protected override void OnEnter(EventArgs e)
		{
			// While this editor has focus, it is the target of the find-and-replace pane; OnClosed
			// removes that link.
			FindAndReplacePaneViews.CurrentFindAndReplaceable = GetFindAndReplaceable();

			base.OnEnter(e);
		}

		protected override void OnClosed(EventArgs e)
		{
			FindAndReplacePaneViews.CurrentFindAndReplaceable = null;

			base.OnClosed(e);
		}

		protected virtual void InitCount()
		{
			if (Project == null)
			{
				return;
			}

			Count = Project.LookupSegmentCount(CurrentUrl);
		}

		public override string ComputeTitleFile()
		{
			return Project.GetDisplayName(CurrentUrl);
		}

		/// <summary>
		/// Restores a find hit only when rows are loaded and the Tag is present and not a string.
		/// SelectFromUrl then acts only on a FindSelection Tag.
		/// </summary>
		protected override void OnReopened(IUrl url)
		{
			base.OnReopened(url);
			if (SegmentTable.RowCount > 0 && url != null && url.Tag != null && !(url.Tag is string))
			{
				SelectFromUrl(url);
			}
		}
	}
}
