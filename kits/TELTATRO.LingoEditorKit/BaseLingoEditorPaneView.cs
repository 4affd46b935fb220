/*
 * Provides the shared behaviour of a translation editing pane. The pane wraps a segment table of
 * source/target rows and exposes the selected row's source and target as tokenized strings. On top
 * of that it handles editing, navigation, tag and number retrieval, character insertion, spelling,
 * and uploads to translation memories and termbases. Commands arrive through OnCommand, which
 * dispatches by command type to a handler; when cc.InUpdate is set the handler only sets
 * cc.Enabled, and otherwise it performs the action. Translation edits mostly run as named editor
 * operations. Uploads go through UploadStrings, which runs a BatchUploadController, reloads open
 * translation memory views and rewrites Editor.TranslationCache so later suggestion lookups see
 * the uploaded pairs.
 */
using TELTATRO.AppKit;
using TELTATRO.ControlsKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoTermbaseKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XliffKit;
using TELTATRO.XmlTextKit;
using TranslationUnit = TELTATRO.LingoTranslationMemoryInterfaceKit.TranslationUnit;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Forms;
using System.Collections;
using System.Text;
using TELTATRO.XmlTextApi;

namespace TELTATRO.LingoEditorKit {
  /// <summary>
  /// Abstract base for editor panes: a WinForms UserControl that also serves as the pane's view and
  /// as the text provider that tools read and write through the Reference and Working members. Most
  /// members dereference SegmentTable and Editor without a null check, so both must be set before
  /// commands or UI events reach the pane.
  /// </summary>
  public abstract class BaseLingoEditorPaneView : UserControl, ILingoEditorPaneView, ITokenizedSelectedTextProvider
  {
    #region Properties

    private Pane mPane;

    private int PrevRowHash { get; set; }

    /// <summary>
    /// Concrete panes supply the grid; nearly every command reads the selection, the pairs and the
    /// active source and target segment editors from it.
    /// </summary>
    public abstract BaseLingoGVPaneView SegmentTable { get; protected set; }

    public abstract void Init(LingoEditor ed);

    public abstract IResponder GetFirstResponder();

    protected int Loading { get; set; }

    protected LingoEditor Editor { get; set; }

    /// <summary>
    /// The editor doubles as the operation originator, so operations started through this property
    /// belong to the owning editor.
    /// </summary>
    protected IOperationOriginator OperationOriginator { get { return Editor; } }

    /// <summary>
    /// Null while no editor is attached; SourceLanguage, TargetLanguage and AcceptFuzzyThreshold
    /// rely on that to fall back.
    /// </summary>
    protected LingoProject Project
    {
      get
      {
        if (Editor == null) {
          return null;
        }
        else {
          return Editor.Project;
        }
      }
    }

    /// <summary>
    /// the source language of the current segment being worked on
    /// </summary>
    internal virtual String SourceLanguage
    {
      get
      {
        if (Project == null) {
          return null;
        }
        else {
          // The project is cast to LingoFile to reach its source language, while the target
          // language comes from Project.Language instead.
          return ((LingoFile)Project).SourceLanguage;
        }
      }
      // The setter discards the value, so assignments through the interface have no effect unless
      // a subclass overrides this property.
      set
      {
      }
    }

    /// <summary>
    /// Read from the shared registry on every access, so a changed setting applies to the next
    /// upload; without a stored value, translations and reviews are not overwritten.
    /// </summary>
    protected virtual OverwriteMode UploadSetting
    {
      get { return Registry.Shared.GetEnumValue<OverwriteMode>("TM/OverwriteMode", OverwriteMode.DontOverwriteTranslationsAndReviews); }
    }

    /// <summary>
    /// the language of the translation segment being edited
    /// </summary>
    internal virtual String TargetLanguage
    {
      get
      {
        if (Project == null) {
          return null;
        }
        else {
          return Project.Language;
        }
      }
      // Assignments are ignored here as well; the value always comes from the project.
      set
      {
      }
    }

    /// <summary>
    /// The explicit interface members forward to the internal virtual properties, so a subclass
    /// override also serves callers that hold the pane as ILingoEditorPaneView.
    /// </summary>
    string ILingoEditorPaneView.SourceLanguage
    {
      get { return SourceLanguage; }
      set { SourceLanguage = value; }
    }

    string ILingoEditorPaneView.TargetLanguage
    {
      get { return TargetLanguage; }
      set { TargetLanguage = value; }
    }

    /// <summary>
    /// Source of the first selected row. With no table, no selection, or a row whose source string
    /// is null, the getter returns TokenizedString.Empty rather than null, so callers can read
    /// Tags, Length and ComparisonString without checks.
    /// </summary>
    public virtual ITokenizedString Original
    {
      get
      {
        if (SegmentTable == null || SegmentTable.FirstSelectedRowIndex == -1) {
          return TokenizedString.Empty;
        }
        var returnStr = SegmentTable.Pairs[SegmentTable.FirstSelectedRowIndex].SourceSegment.TokenizedString;
        if (returnStr == null) {
          return TokenizedString.Empty;
        }
        return returnStr;
      }
      set
      {
        var tss = (value == null) ? TokenizedString.Empty : value;
        // Values are compared by ComparisonString, so a value differing only in what that string
        // ignores leaves the row untouched; null is treated as the empty string.
        if (tss.ComparisonString.Equals(Original.ComparisonString)) {
          return;
        }
        SegmentTable.Pairs[SegmentTable.FirstSelectedRowIndex].SourceSegment.TokenizedString = tss;
      }
    }

    /// <summary>
    /// Returns "x-mif" only when the editor's current URL has one of FrameLingoProject's
    /// translation candidate extensions, otherwise null.
    /// </summary>
    protected string Restype
    {
      get
      {
        if (Editor.CurrentUrl.HasExtensionIn(FrameLingoProject.TranslationCandidateExtensions)) {
          return "x-mif";
        }
        return null;
      }
    }

    /// <summary>
    /// Target of the first selected row, read and written directly on the pair without starting an
    /// editor operation. Unlike Original, the getter checks only for a missing selection, so
    /// SegmentTable must be set.
    /// </summary>
    public virtual ITokenizedString NewTranslation
    {
      get
      {
        if (SegmentTable.FirstSelectedRowIndex == -1) {
          return TokenizedString.Empty;
        }
        
        return SegmentTable.Pairs[SegmentTable.FirstSelectedRowIndex].TargetSegment.TokenizedString;
      }
      set
      {
        // An equal value is skipped, so assigning the same string does not touch the pair.
        if (SegmentTable.Pairs[SegmentTable.FirstSelectedRowIndex].TargetSegment.TokenizedString.Equals(value) ) 
        {
          return;
        }

        SegmentTable.Pairs[SegmentTable.FirstSelectedRowIndex].TargetSegment.TokenizedString = value;
      }
    }

    /// <summary>
    /// Falls back to 100 when no project is loaded.
    /// </summary>
    protected int AcceptFuzzyThreshold 
    {
      get 
      {
        if (Project != null) {
          return Project.AcceptFuzzyThreshold;
        }
        return 100;
      }
    }

    /// <summary>
    /// Both sequences come straight from the editor. UpdateCache relies on SourceSegments being in
    /// segment order, because it finds neighbouring segments by position.
    /// </summary>
    protected IEnumerable<KeyValuePair<SourceTargetPair, ITokenizedString>> SourceSegments
    {
      get
      {
        return Editor.SourceSegments;
      }
    }

    protected IEnumerable<KeyValuePair<SourceTargetPair, ITokenizedString>> TargetSegments
    {
      get
      {
        return Editor.TargetSegments;
      }
    }



    #endregion
    
    public BaseLingoEditorPaneView() {
    }

    #region Dispose

    /// <summary>
    /// Only the reference to the segment table is dropped here, before the control's own disposal
    /// runs.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && SegmentTable != null) {
        SegmentTable = null;
      }
      base.Dispose(disposing);
    }

    #endregion
    
    #region Events 

    /// <summary>
    /// The button handlers route their commands through CommandRouter with the button as sender,
    /// rather than calling the handlers below directly.
    /// </summary>
    protected void mAcceptAndMoveDown_Click(object sender, EventArgs e)
    {
      CommandRouter.TryInvoke(this, sender, new EditInsertTranslationMoveDownCommand());
    } 
    protected void mDownButton_Click(object sender, EventArgs e)
    {
      CommandRouter.TryInvoke(this, sender, new EditMoveDownCommand());
    } 
    protected void mUpButton_Click(object sender, EventArgs e)
    {
      CommandRouter.TryInvoke(this, sender, new EditMoveUpCommand());
    } 
    protected void Table_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e){}

    /// <summary>
    /// DesignMode is tested first so the designer never dereferences Editor, which may be unset
    /// there. While the editor has UI updates disabled, the base call is skipped, so VisibleChanged
    /// is not raised for this pane.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
    {
      if (DesignMode || Editor.DisableUIUpdates > 0) {
        return; 
      }

      base.OnVisibleChanged(e);
    }

    protected void PreviewCopySource(object sender, ExecutedRoutedEventArgs args) { }

    private void CanCopySource(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e) { }

    protected override void OnLayout(LayoutEventArgs e)
    {
      base.OnLayout(e);
    }

    protected virtual void BuildContextMenu(ContextMenuStrip ms)
    { }
    
    /// <summary>
    /// Public entry that lets other components run this pane's key processing.
    /// </summary>
    public virtual bool PostProcessCmdKey(ref Message msg, Keys keyData)
    {
      return ProcessCmdKey(ref msg, keyData);
    }

    /// <summary>
    /// Keys the control hierarchy leaves unhandled are offered to the editor that CommandRouter
    /// finds for this pane, so editor-level shortcuts still apply while focus is inside the pane.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      var result = base.ProcessCmdKey(ref msg, keyData);
      if (!result) {
        var e = CommandRouter.FindEditor(this);
        if (e != null) {
          result = e.PostProcessCmdKey(ref msg, keyData);
        }
      }
      return result;
    }

    #endregion
    #region Actions

    /// <summary>
    /// Dispatches on the runtime command type and returns false for any command not listed,
    /// reporting it as unhandled. The three insert-and-move commands share one handler: down passes
    /// (forward, all rows), next passes (forward, skip accepted) and up passes (backward, all
    /// rows).
    /// </summary>
    public virtual bool OnCommand(CommandContext cc) {
      if (cc.Command is EditSpellingReplaceWithThisTextCommand) {
        return OnEditSpellingReplaceWithThisTextCommand(cc);
      } else if (cc.Command is ToolsSpellCheckIgnoreAllCommand) {
        return OnToolsSpellCheckIgnoreAllCommand(cc);
      } else if (cc.Command is EditInsertTranslationCommand) {
        return OnEditInsertTranslationCommand(cc);
      } else if (cc.Command is EditMoveUpCommand) {
        return OnEditMoveUpCommand(cc);
      } else if (cc.Command is EditMoveDownCommand) {
        return OnEditMoveDownCommand(cc);
      } else if (cc.Command is EditInsertTranslationMoveDownCommand) {
        return OnEditInsertTranslationMoveCommand(cc, true, false);
      } else if (cc.Command is EditInsertTranslationMoveNextCommand) {
        return OnEditInsertTranslationMoveCommand(cc, true, true);
      } else if (cc.Command is EditInsertTranslationMoveUpCommand) {
        return OnEditInsertTranslationMoveCommand(cc, false, false);
      } else if (cc.Command is EditCopySourceCommand) {
        return OnEditCopySourceCommand(cc);
      } else if (cc.Command is EditRetrieveSuggestionCommand) {
        return OnEditRetrieveSuggestionCommand(cc);
      } else if (cc.Command is EditRetrieveTermbaseTermCommand) {
        return OnEditRetrieveTermbaseTermCommand(cc);
      } else if (cc.Command is ViewConcordanceLookupCommand) {
        return OnViewConcordanceLookupCommand(cc);
      } else if (cc.Command is EditRetrieveTagCommand) {
        return OnEditRetrieveTagCommand(cc);
      } else if (cc.Command is EditRetrieveNumberCommand) {
        return OnEditRetrieveNumberCommand(cc);
      } else if (cc.Command is MenuAvailableTagsCommand) {
        return OnMenuAvailableTagsCommand(cc);
      } else if (cc.Command is ToolsUploadTermbaseTermCommand) {
        return OnToolsUploadTermbaseTermCommand(cc);
      } else if (cc.Command is ToolsUploadStringsCommand) {
        return OnToolsUploadStringsCommand(cc);
      } else if (cc.Command is ToolsUploadAllStringsCommand) {
        return OnToolsUploadAllStringsCommand(cc);
      } else if (cc.Command is TELTATRO.XmlTextApi.MenuInsertCharacterCommand) {
        // Insert-character from the menu first rebuilds the drop-down, then goes to the generic
        // insert handler, which opens the character map for this command type.
        OnMenuInsertCharacterCommand(cc);
        return OnTextInsertCommand(cc);
      } else if (cc.Command is TELTATRO.XmlTextApi.TextInsertCommand || cc.Command is TELTATRO.XmlTextApi.TextInsertQuickCharacterCommand) {
        return OnTextInsertCommand(cc);
      } else if (cc.Command is TELTATRO.XmlTextApi.TextInsertCharacterMapCommand || cc.Command is TELTATRO.XmlTextApi.MoreSymbolsCommand) {
        return OnTextInsertCommand(cc);
      }

      return false;      
    }

    /// <summary>
    /// Builds one suggestion per selected row whose source and target are both non-null and
    /// non-empty. When the table has no pairs, rows are read as translation units instead. Entry 0
    /// is the source and entry 1 the target, the index is ID - 1, the unit's Context is the
    /// pre-context, the post-context is null and the ID is passed as rank.
    /// </summary>
    protected IEnumerable<ITranslationSuggestion> SelectedTranslations
    {
      get
      {
        // With pairs, the index is SegNumber - 1 and the contexts are the source display strings
        // of the neighbouring rows. For SegNumber 3 the index is 2, the pre-context comes from
        // Pairs[1], and the post-context comes from Pairs[3] only if Count exceeds 3. The rank is
        // 0 and the TM source is empty, for the upload handlers to fill.
        if (SegmentTable.Pairs != null && SegmentTable.Pairs.Count > 0) 
          return SegmentTable.SelectedRows.Cast<SourceTargetPair>()
                              .Select(row => new {row, Segment = row.SourceSegment.TokenizedString})
                              .Select(c => new {c, TargetSegment = c.row.TargetSegment.TokenizedString})
                              .Where(c => c.c.Segment != null && c.TargetSegment != null &&
                                          !c.c.Segment.IsEmpty && !c.TargetSegment.IsEmpty)
                              .Select(c => (ITranslationSuggestion) new TranslationSuggestion(c.c.row.SegNumber - 1,
                                                                                              c.c.Segment,
                                                                                              c.TargetSegment,
                                                                                              (c.c.row.SegNumber - 2 >=
                                                                                               0)
                                                                                                ? SegmentTable.Pairs[c.
                                                                                                                       c
                                                                                                                       .
                                                                                                                       row.
                                                                                                                       SegNumber - 2]
                                                                                                    .SourceSegment.
                                                                                                    TokenizedString.
                                                                                                    DisplayString
                                                                                                : "",
                                                                                              (c.c.row.SegNumber <
                                                                                               SegmentTable.Pairs.
                                                                                                  Count)
                                                                                                ? SegmentTable.Pairs[c
                                                                                                                       .c
                                                                                                                       .
                                                                                                                       row
                                                                                                                       .
                                                                                                                       SegNumber]
                                                                                                    .SourceSegment.
                                                                                                    TokenizedString.
                                                                                                    DisplayString
                                                                                                : "",0,""));

        // Return for translation unit.
        return SegmentTable.SelectedRows.Cast<TranslationUnit>()

                            .Select(row => new {row, Segment = row[0].TokenizedString})
                            .Select(c => new {c, TargetSegment = c.row[1].TokenizedString})
                            .Where(c => c.c.Segment != null && c.TargetSegment != null &&
                                        !c.c.Segment.IsEmpty && !c.TargetSegment.IsEmpty)
                            .Select(
                              c => (ITranslationSuggestion) new TranslationSuggestion(c.c.row.ID - 1,
                                                                                      c.c.Segment, c.TargetSegment,
                                                                                      c.c.row.Context, null,
                                                                                      c.c.row.ID, ""));
      }
    }

    protected virtual bool OnToolsUploadStringsCommand(CommandContext cc)
    {
      if (cc.InUpdate)
      {
        // Upload is offered only with a project, a selection and at least one TM connection.
        cc.Enabled = Project != null && SegmentTable != null && SegmentTable.SelectedRows.Count > 0;
        if (cc.Enabled)
        {
          if (Editor.Project.ProjectTMController == null ||
            Editor.Project.ProjectTMController.TMConnections.Count == 0)
          {
            cc.Enabled = false;
          }
        }
        return true;
      }
      
      // A copy is taken so items can be replaced and appended, while the fixed
      // originalSuggestionsCount keeps the inner loop on the original entries only.
      var suggestions = new List<ITranslationSuggestion>(SelectedTranslations.ToList());
      var originalSuggestionsCount = suggestions.Count;

      // For each writable connection, an original entry without TmSource is rebuilt in place with
      // that connection's URL as the last constructor argument. An entry that already has one gets
      // an appended copy carrying the URL instead. With writable connections A and B and one
      // selected row, the row is stamped with A, then copied for B if that stamp filled its
      // TmSource. Read-only connections are skipped.
      for (int tmConnectionCounter = 0; tmConnectionCounter < Project.ProjectTMController.TMConnections.Count; tmConnectionCounter++)
      {
        for (int i = 0; i < originalSuggestionsCount; i++)
        {
            if ((!Project.ProjectTMController.TMConnections[tmConnectionCounter].IsReadOnly))
            {
                if (string.IsNullOrEmpty(suggestions[i].TmSource))
                {
                    suggestions[i] = new TranslationSuggestion(suggestions[i].Index, suggestions[i].SourceSegment, suggestions[i].TargetSegment, suggestions[i].PreContext, suggestions[i].PostContext, suggestions[i].Rank, Project.ProjectTMController.TMConnections[tmConnectionCounter].ConnectionUrl.ToString());
                }
                else
                {
                    suggestions.Add(new TranslationSuggestion(suggestions[i].Index, suggestions[i].SourceSegment, suggestions[i].TargetSegment, suggestions[i].PreContext, suggestions[i].PostContext, suggestions[i].Rank, Project.ProjectTMController.TMConnections[tmConnectionCounter].ConnectionUrl.ToString()));
                }
            }
        }
      }

      // Passing true shows the summary counts to the user after the upload.
      UploadStrings(suggestions, true);

      return true;
    }


    protected virtual bool OnToolsUploadAllStringsCommand(CommandContext cc) 
    {
        if (cc.InUpdate)
        {
            // Enabled whenever a project with at least one TM connection exists; no selection is
            // needed.
            cc.Enabled = !(Project == null);
            if (cc.Enabled)
            {
                if (Editor.Project.ProjectTMController == null ||
                    Editor.Project.ProjectTMController.TMConnections.Count == 0)
                {
                    cc.Enabled = false;
                }
            }
            return true;
        }

        // Same fan-out over writable connections as the selection upload, but over every
        // translation the editor reports.
        var translations = new List<ITranslationSuggestion>(Editor.Translations);
        var originalSuggestionsCount = translations.Count;

        for (int tmConnectionCounter = 0; tmConnectionCounter < Project.ProjectTMController.TMConnections.Count; tmConnectionCounter++)
        {
            for (int i = 0; i < originalSuggestionsCount; i++)
            {
                if ((!Project.ProjectTMController.TMConnections[tmConnectionCounter].IsReadOnly))
                {
                    if (string.IsNullOrEmpty(translations[i].TmSource))
                    { 
                        translations[i] = new TranslationSuggestion(translations[i].Index, translations[i].SourceSegment, translations[i].TargetSegment, translations[i].PreContext, translations[i].PostContext, translations[i].Rank, Project.ProjectTMController.TMConnections[tmConnectionCounter].ConnectionUrl);
                    }
                    else
                    {
                        translations.Add(new TranslationSuggestion(translations[i].Index, translations[i].SourceSegment, translations[i].TargetSegment, translations[i].PreContext, translations[i].PostContext, translations[i].Rank, Project.ProjectTMController.TMConnections[tmConnectionCounter].ConnectionUrl));
                    }
                }
            }
        }

        UploadStrings(translations,true);

        return true;
    }
    
    // Puts suggestion number cc.Argument (0 the best) of the selected segment (translation memory and machine translation) into its translation.
    protected virtual bool OnEditRetrieveSuggestionCommand(CommandContext cc) 
    {
      // A suggestion is looked up only for exactly one selected row; otherwise row stays -1,
      // suggestions stays null and the command is disabled.
      int row = SegmentTable == null || SegmentTable.Pairs == null || SegmentTable.SelectedRows.Count != 1 ? -1 : SegmentTable.FirstSelectedRowIndex;
      int index = Value.GetIntValue(cc.Argument, 0);
      IList<ITranslationSuggestion> suggestions = null;
      if (row >= 0) {
        string pre = row > 0 ? SegmentTable.Pairs[row - 1].SourceSegment.TokenizedString.DisplayString : TokenizedString.Empty.DisplayString;
        string post = row + 1 < SegmentTable.Pairs.Count ? SegmentTable.Pairs[row + 1].SourceSegment.TokenizedString.DisplayString : TokenizedString.Empty.DisplayString;
        // The cache key joins the previous row's source display string, the current source's
        // ComparisonString and the next row's source display string with single spaces. For
        // example, neighbours "Hello" and "Bye" around a source whose comparison string is "World"
        // give "Hello World Bye". UpdateCache writes keys with the same layout, so both must
        // change together.
        Editor.TranslationCache.TryGetValue(pre + " " + Original.ComparisonString + " " + post, out suggestions);
      }
      if (cc.InUpdate) {
        // Disabled when the index lies past the cached list, which lets execution index it without
        // a range check.
        cc.Enabled = !ReadOnly && suggestions != null && index < suggestions.Count;
        return true;
      }
      // The suggestion's target goes through Original.ApplyTokensTo and is stored via
      // WorkingTokenizedString, which runs a set operation and marks the editor modified.
      WorkingTokenizedString = Original.ApplyTokensTo(suggestions[index].TargetSegment);
      return true;
    }
    
    // Puts term number cc.Argument of the Termbase pane (the terms found in the selected segment) into the translation, as a double click on it does.
    protected virtual bool OnEditRetrieveTermbaseTermCommand(CommandContext cc) 
    {
      // The Termbase pane is looked up on the application's primary editor on each call; when it
      // is absent, term is null and the command stays disabled.
      var termbase = TELTATRO.AppKit.Application.Shared.PrimaryEditor.FindPaneView("Termbase") as TELTATRO.LingoControlsKit.TermbaseMainPaneView;
      ITokenizedString term = termbase == null ? null : termbase.GridViewPaneView[Value.GetIntValue(cc.Argument, 0)];
      if (cc.InUpdate) {
        cc.Enabled = !ReadOnly && term != null && !term.IsEmpty;
        return true;
      }
      // Assigning through WorkingTokenizedString replaces the whole translation of the selected
      // row with the term.
      WorkingTokenizedString = term;
      return true;
    }

    // Looks the selected text (or the word at the cursor) of the focused segment up in the Concordance Search pane.
    protected virtual bool OnViewConcordanceLookupCommand(CommandContext cc) 
    {
      var concordance = TELTATRO.AppKit.Application.Shared.PrimaryEditor.FindPaneView("Concordance Search") as TELTATRO.LingoControlsKit.ConcordancePaneView;
      var segment = SegmentTable == null ? null : SegmentTable.SelectedSegmentControl;
      if (cc.InUpdate) {
        cc.Enabled = concordance != null && segment != null;
        return true;
      }
      // When the selection trims to nothing, the word at the cursor is looked up; IsSource tells
      // the concordance pane which language side to search.
      string text = segment.TextBox.Selection.Text.Trim();
      if (text.Length == 0)
        text = segment.TextBox.StringWithCursorOn;
      concordance.LookupHighlighted(text, segment.IsSource);
      return true;
    }

    protected virtual bool OnEditSpellingReplaceWithThisTextCommand(CommandContext cc)
    {
      if (cc.InUpdate) {
        cc.Enabled = true;
        return true;
      }

      // The suggestion object applies itself; a missing or wrongly typed argument throws.
      var ss = cc.Argument as SpellSuggestion;
      if (ss == null) {
        throw new System.ArgumentNullException();
      }
      ss.Apply();
      return true;
    }

    protected virtual bool OnToolsSpellCheckIgnoreAllCommand(CommandContext cc)
    {
      if (cc.InUpdate) {
        cc.Enabled = true;
        return true;
      }

      var ignorable = cc.Argument as IgnoredWordsCandidate;
      if (ignorable == null) {
        throw new System.ArgumentNullException();
      }
      // After the word is ignored, the updated dictionary is handed to the segment table and the
      // editor's Modified counter is raised.
      ignorable.Ignore();
      SegmentTable.IgnoredWords = ignorable.Dictionary;
      Editor.Modified += 1;
      return true;
    }

    protected virtual bool OnEditCopySourceCommand(CommandContext cc)
    {
      if (cc.InUpdate) {
        cc.Enabled = true;
        return true;
      }

      // All selected rows are reverted inside one "Revert" operation. The target text box is
      // flagged as modifying and DisableOps is raised for the duration. The finally block clears
      // the flag, runs the operation and sets DisableOps to zero even when a set step throws.
      Operation op = OperationOriginator.StartOperation("Revert");
      if (SegmentTable.TargetSegmentEditor != null)
        SegmentTable.TargetSegmentEditor.TextBox.IsModifying = true;

      SegmentTable.DisableOps++;
              
      try {
        for (int i = 0; i < SegmentTable.SelectedRows.Count; i++) {
          // Each row's translation is set to its own source and its status to Untranslated;
          // SegNumber is 1-based, so SegNumber - 1 is the row index.
          SegmentTable.RunSetOperation(((SourceTargetPair)SegmentTable.SelectedRows[i]).SegNumber - 1, "Translation", ((SourceTargetPair)SegmentTable.SelectedRows[i]).SourceSegment.TokenizedString, Editor);
          SegmentTable.RunSetOperation(((SourceTargetPair)SegmentTable.SelectedRows[i]).SegNumber - 1, "SegmentStatus", SegmentStatus.Untranslated, Editor);
        }
      } finally {
        if (SegmentTable.TargetSegmentEditor != null)
          SegmentTable.TargetSegmentEditor.TextBox.IsModifying = false;
        op.Run();
        SegmentTable.DisableOps = 0;
      }

      return true;
    }

    protected virtual bool OnEditRetrieveTagCommand(CommandContext cc)
    {
      if (cc.InUpdate) 
      {
        // No source tags, or a table without pairs, disables the command.
        if (Original.Tags.Count == 0 || SegmentTable.Pairs == null) {
          cc.Enabled = false;
          return true;
        }
        
        // With tags shown as text, the command is enabled while the translation has fewer tags
        // than the source. Otherwise it compares the tag UI element counts of the two segment
        // editors and is enabled whenever they differ.
        if (Registry.Shared.GetBool("Lingo/ShowTags", false) == true && NewTranslation.Tags.Count < Original.Tags.Count) {
          cc.Enabled = true;
          return true;
        }
        else if (SegmentTable.SourceSegmentEditor != null && SegmentTable.TargetSegmentEditor != null) {
          cc.Enabled = !(SegmentTable.TargetSegmentEditor.TextBox.UITagContains.Count == SegmentTable.SourceSegmentEditor.TextBox.UITagContains.Count);
          return true;
        }
        else {
          cc.Enabled = false;
          return true;
        }
          
      } else {
        // The current NewTranslation value is first committed for the selected row through a "Set
        // Translation" operation.
        var retrieved = new DialogPropertyPath(new object[] { "row", SegmentTable.FirstSelectedRowIndex, "attribute", "Translation" });
        var op = Editor.StartOperation("Set Translation");
        var bag = new PropertyBag();
        bag[retrieved] = NewTranslation;
                    
        var srow = new PropertyChange(Editor, bag);
        op.AddChange(srow);
        op.TryRunWithUI();

        var inlineWysiwyg = new InlineWYSIWYG();

        // Only the first source tag missing from the translation is inserted, since each inserting
        // branch ends with break. When tags are hidden and the tag shows in WYSIWYG form, it is
        // skipped and the next missing tag is tried.
        foreach (var tu in Original.Tags) {
          if (NewTranslation.Tags.Contains(tu) == false) {

            if (Registry.Shared.GetBool("Lingo/ShowTags", false) || inlineWysiwyg.IdentifyWYSIWYG(Original, Original.Tags.IndexOf(tu)) == false)
            {
              // Creating a Run at the selection start inserts an empty run at the caret. When its
              // PreviousInline sits in the first paragraph, the tag container goes right after it,
              // and the caret moves past the inline following the selection end, or to the
              // document end.
              var run = new Run("", SegmentTable.TargetSegmentEditor.TextBox.Selection.Start);
              if (run.PreviousInline != null && ((Paragraph) SegmentTable.TargetSegmentEditor.TextBox.Document.Blocks.FirstBlock).Inlines.Contains(run.PreviousInline)) 
              {
                ((Paragraph)SegmentTable.TargetSegmentEditor.TextBox.Document.Blocks.FirstBlock).Inlines.InsertAfter(run.PreviousInline,  new TokenUIContainer(tu, SegmentTable.TargetSegmentEditor.TextBox.AtomicTemplate, SegmentTable.TargetSegmentEditor.TextBox.CloseTemplate, SegmentTable.TargetSegmentEditor.TextBox.OpenTemplate) { BaselineAlignment = BaselineAlignment.TextBottom });
                var secondRun = new Run("", SegmentTable.TargetSegmentEditor.TextBox.Selection.End);
                if (secondRun.NextInline != null)
                  SegmentTable.TargetSegmentEditor.TextBox.CaretPosition = secondRun.NextInline.ContentEnd;
                else
                  SegmentTable.TargetSegmentEditor.TextBox.CaretPosition = SegmentTable.TargetSegmentEditor.TextBox.Document.ContentEnd;

                break;
              }

              ((Paragraph)SegmentTable.TargetSegmentEditor.TextBox.Document.Blocks.FirstBlock).Inlines.Add(new TokenUIContainer(tu, SegmentTable.TargetSegmentEditor.TextBox.AtomicTemplate, SegmentTable.TargetSegmentEditor.TextBox.CloseTemplate, SegmentTable.TargetSegmentEditor.TextBox.OpenTemplate) { BaselineAlignment = BaselineAlignment.TextBottom });
              // Without such an anchor, the tag is appended to the first paragraph and the caret
              // moves to the document end.
              SegmentTable.TargetSegmentEditor.TextBox.CaretPosition = SegmentTable.TargetSegmentEditor.TextBox.Document.ContentEnd;
              break;
            }
          }
        }
      }
      return true;
    }

    protected virtual bool OnEditRetrieveNumberCommand(CommandContext cc)
    {
      if (cc.InUpdate) 
      {
        // Enabled only when the target editor's Numbers list is non-empty and the table holds
        // pairs.
        cc.Enabled = SegmentTable != null && SegmentTable.TargetSegmentEditor != null && SegmentTable.TargetSegmentEditor.TextBox.Numbers.Count > 0 && SegmentTable.Pairs != null;
        return true;
      } 
      else 
      {
        // As with tags, the current translation is committed first through a "Set Translation"
        // operation.
        var spath = new DialogPropertyPath(new object[] { "row", SegmentTable.FirstSelectedRowIndex, "attribute", "Translation" });
        var so = Editor.StartOperation("Set Translation");
        var sbag = new PropertyBag();
        sbag[spath] = NewTranslation;
        var srow = new PropertyChange(Editor, sbag);
        so.AddChange(srow);
        so.TryRunWithUI();

        // The first number not already in the translation's display text replaces the current
        // selection, and the caret moves to its end. The test is a substring check, so "1" counts
        // as present when the text holds "12".
        foreach (var num in SegmentTable.TargetSegmentEditor.TextBox.Numbers) {
          if (NewTranslation.DisplayString.Contains(num) == false) {
            SegmentTable.TargetSegmentEditor.TextBox.Selection.Text = num;
            SegmentTable.TargetSegmentEditor.TextBox.CaretPosition = SegmentTable.TargetSegmentEditor.TextBox.Selection.End;
            break;
          }
        }
        return true;
      }
    }


    /// <summary>
    /// Splits tag tokens into an opening and a closing string of XLIFF text. Start, forced-start
    /// and atomic tokens are appended in order, while end tokens are prepended, so ends E1 then E2
    /// yield "E2E1". Each token must be an ISubTagToken or the cast throws.
    /// </summary>
    private KeyValuePair<string, string> GenerateTagWrappers(IEnumerable<ITagToken> enumerator)
    {
      var bodyTags = new StringBuilder();
      var endTags = new StringBuilder();
      foreach (ITagToken tok in enumerator)
      {
        var strOut = ((ISubTagToken)tok).Xliff;
        var type = tok.Type;
        if (type == TagType.Start || type == TagType.Atomic)
        {
            bodyTags.Append(strOut);
        }
        else if (type == TagType.End)
        {
            endTags.Insert(0, strOut);
        }
        else if (type == TagType.ForceStart)
        {
            bodyTags.Append(strOut);
        }
      }
      return new KeyValuePair<string, string>( bodyTags.ToString(), endTags.ToString());
    }

    protected virtual bool OnEditInsertTranslationCommand(CommandContext cc)
    {
      if (cc.InUpdate) {
        cc.Enabled = true;
        return true;
      }
      // Accepts without propagation: the editor's InsertTranslation result goes straight to
      // AcceptTranslation.
      Editor.AcceptTranslation(InsertTranslation(false));
      return true;
    }

    /// <summary>Confirms the translation as <see cref="OnEditInsertTranslationCommand"/> does, then moves as
    /// <see cref="Highlight"/> does; nextAccepted skips the segments already accepted.</summary>
    protected virtual bool OnEditInsertTranslationMoveCommand(CommandContext cc, bool forward, bool nextAccepted)
    {
      if (cc.InUpdate) {
        // Enabled whenever the table has rows.
        cc.Enabled = SegmentTable.RowCount > 0;
        return true;
      }
      Editor.AcceptTranslation(InsertTranslation(false));
      Highlight(forward, nextAccepted);
      return true;
    }

    /// <summary>
    /// Only the update pass does work here; execution just returns true.
    /// </summary>
    protected virtual bool OnMenuAvailableTagsCommand(CommandContext cc) 
    {
        var original = Original as TokenizedString;
        if (cc.InUpdate) {
            // The cast to TokenizedString is used directly, so Original must be that concrete
            // type.
            cc.Enabled = (original.Tags.Count > 0);
            if (cc.Sender is System.Windows.Forms.ToolStripDropDownButton)
            {
                var button = cc.Sender as System.Windows.Forms.ToolStripDropDownButton;
                // When the sender is a drop-down button and the source has tags, existing
                // retrieve-tag items are removed. One item per tag ID is then inserted in their
                // place, followed by an "Add All Tags" item with argument -1.
                if (cc.Enabled)
                {
                    Type arbitraryCmdType = typeof(EditRetrieveTagCommand);
                    // foundIndex marks where the earlier items started and is incremented after
                    // each insertion, so new items keep their order.
                    int foundIndex = TELTATRO.AppKit.Command.IndexOfCommand(arbitraryCmdType, button.DropDownItems);
                    if(foundIndex>= 0)
                    {
                        TELTATRO.AppKit.Command.RemoveCommand(arbitraryCmdType, button.DropDownItems);
                    }
                    foreach (TagToken token in UniqueById(original.Tags))
                    {
                        var tagId = (token.ID == 10) ? 0 : token.ID;//NBSP counted as tag #10 - show number as zero
                        var input = string.Format("Copy tag {0}", token.ID);
                        ((EditRetrieveTagCommand)new EditRetrieveTagCommand()).InsertAt(foundIndex++, this, button.DropDownItems, tagId, input);
                    }
                    ((EditRetrieveTagCommand) new EditRetrieveTagCommand()).InsertAt(foundIndex++, this, button.DropDownItems, -1, "Add All Tags");
                }
            }
            return true;
        }
        return true;
    }

    /// <summary>
    /// Yields a token whenever its ID differs from the one yielded just before, walking iList in
    /// its given order. Only neighbouring repeats are dropped, so IDs 1, 1, 2, 1 produce 1, 2, 1. A
    /// null list yields nothing.
    /// </summary>
    private IEnumerable<ITagToken> UniqueById(IEnumerable<ITagToken> iList)
    {
      if (iList != null)
      {
        var tl = new List<ITagToken>(iList);
        tl.Sort();
        int curId = -1;
        foreach (var tok in iList)
        {
          if (((ISubTagToken)tok).ID != curId)
          {
            curId = ((ISubTagToken) tok).ID;
            yield return tok;
          }
        }
      }
    }

    protected virtual bool OnEditMoveDownCommand(CommandContext cc)
    {
      if (cc.InUpdate)
      {
        cc.Enabled = SegmentTable.RowCount > 0;
        return true;
      }
      Highlight(true, false);
      return true;
    }

    protected virtual bool OnEditMoveUpCommand(CommandContext cc)
    {
      if (cc.InUpdate) {
        // Unlike moving down, moving up is enabled even when the table is empty.
        cc.Enabled = true;
        return true;
      }
      Highlight(false, false);
      return true;
    }

    protected bool OnToolsUploadTermbaseTermCommand(CommandContext cc)
    {
      var atc = Editor.TermbaseAdminController;
      if (cc.InUpdate) {
        // Enabled when the editor has a termbase admin controller holding at least one entry.
        cc.Enabled = (atc != null && atc.Count > 0);
        return true;
      }

      var sl = new StringList();
      GenericSelection selSource = null;
      var tl = new StringList();
      GenericSelection selTarget = null;

      using (var amtd = new AddMultipleTermsDialog()) {
        amtd.TermbaseAdminController = atc;
        // Each context is built from the segment's display string when the segment is non-empty,
        // and from the language code otherwise.
        amtd.SourceContext = (Original.Length > 0) ? new TokenizedString(Original.DisplayString) : new TokenizedString(SourceLanguage);
        amtd.TargetContext = (NewTranslation.Length > 0) ? new TokenizedString(NewTranslation.DisplayString) : new TokenizedString(TargetLanguage);
        amtd.SourceSelection = selSource;
        amtd.TargetSelection = selTarget;
        amtd.SourceTerms = sl;
        amtd.TargetTerms = tl;
        amtd.Language1 = SourceLanguage;
        amtd.Language2 = TargetLanguage;
        var result = amtd.Run(this);

        // Any result other than OK leaves the termbase unchanged.
        if (result != DialogResult.OK) {
          return true;
        }

        // Source and target terms are paired by position and the loop stops at the shorter list,
        // so three source terms and two target terms add two entries. Each term is parsed from
        // tagged text and stored by its display string with the dialog's language and context.
        for (var i = 0; i < amtd.SourceTerms.Count && i < amtd.TargetTerms.Count; i++) {
          var sTerm = amtd.SourceTerms[i];
          var tTerm = amtd.TargetTerms[i];
          var sToken = TokenizedString.CreateFromTagged(sTerm);
          var tToken = TokenizedString.CreateFromTagged(tTerm);
          var sDef = new TermbaseTerm(amtd.Language1, sToken.DisplayString, amtd.SourceContext.DisplayString, null, null);
          var tDef = new TermbaseTerm(amtd.Language2, tToken.DisplayString, amtd.TargetContext.DisplayString, null, null);
          amtd.DestinationTermbase.Add(sDef, tDef);
        }
        // If the destination termbase is open in a contained editor, it is reloaded so the new
        // entries show.
        var sourceEd = Editor.RootEditor.FindContainedEditor(amtd.DestinationTermbase.SourceUrl);
        if (sourceEd != null)
          CommandRouter.TryInvoke(sourceEd, this, new FileReloadCommand());
      }
      return true;
    }

    /// <summary>
    /// A null forward only refocuses the target text box. The target editor is checked again after
    /// moving, before it is focused.
    /// </summary>
    public void Highlight(bool? forward, bool nextAccepted)
    {
      if (SegmentTable.TargetSegmentEditor == null) {
        return;
      }
      if (forward.HasValue) {
        if (forward.Value) {
          SegmentTable.MoveSelectedIndexForward(nextAccepted);
        } else {
          SegmentTable.MoveSelectedIndexBackward(nextAccepted);
        }
      }
      if (SegmentTable.TargetSegmentEditor != null) {
        SegmentTable.TargetSegmentEditor.TextBox.Focus();
      }
    }

    protected IEnumerable<KeyValuePair<int, SegmentStatus>> InsertTranslation(bool propagate)
    {
      // Thin wrapper whose row/status pairs are what AcceptTranslation consumes.
      var dics = Editor.InsertTranslation(propagate);
      return dics;
    }

    /// <summary>
    /// Uploads the current pair to each writable TM connection. The user is told and nothing is
    /// sent when no connection exists, when all connections are read-only, or when either side is
    /// empty. A pair whose sides differ in IsWellFormed is dropped without a message.
    /// </summary>
    protected void UploadString()
    {
      if (Editor.Project.ProjectTMController == null ||
            Editor.Project.ProjectTMController.TMConnections.Count == 0)
      {
        new UserAssistent().ConfirmOK("There is no translation memory selected");
        return;
      }
      if (Editor.Project.ProjectTMController != null)
      {
        var allReadOnly = true;
        for (int i = 0; i < Editor.Project.ProjectTMController.TMConnections.Count; i++)
        {
          if (!Editor.Project.ProjectTMController.TMConnections[i].IsReadOnly)
          {
            allReadOnly = false;
            break;
          }
        }
        if (allReadOnly)
        {
          new UserAssistent().ConfirmOK("All translation memories active for this project are read-only");
          return;
        }
      }

      var original = Original;
      var translated = NewTranslation;
      if (translated.IsEmpty || original.IsEmpty) {
        new UserAssistent().ConfirmOK("Empty translations are not allowed into the translation memory");
        return;
      }
      if (translated.IsWellFormed != original.IsWellFormed) {
        return;
      }
      // With no selection, the row falls back to 0, and the contexts come from the rows on either
      // side of it.
      var paired = SegmentTable.SelectedRows.Count == 0 ? 0 : SegmentTable.FirstSelectedRowIndex;
      var preContext = "";
      if (paired > 0) {
        preContext = SegmentTable.Pairs[paired - 1].SourceSegment.TokenizedString.DisplayString;
      }
      var postContext = "";
      if (paired + 1 < SegmentTable.Pairs.Count) {
        postContext = SegmentTable.Pairs[paired + 1].SourceSegment.TokenizedString.DisplayString;

      }
      var translationsList = new List<ITranslationSuggestion>();
      for (int i = 0; i < Project.ProjectTMController.TMConnections.Count; i++)
      {
        if ((!Project.ProjectTMController.TMConnections[i].IsReadOnly))
        {
          translationsList.Add(new TranslationSuggestion(original, translated, preContext,postContext, paired, Project.ProjectTMController.TMConnections[i].ConnectionUrl));
          
        }
      }
      UploadStrings(translationsList);
    }

    /// <summary>
    /// Used for single-pair uploads; it repeats the connection check and uploads without the
    /// summary dialog.
    /// </summary>
    private void UploadStrings(IEnumerable<ITranslationSuggestion> translations)
    {
      if (Editor.Project.ProjectTMController == null ||
            Editor.Project.ProjectTMController.TMConnections.Count == 0)
      {
        Editor.UA.ConfirmOK("There is no translation memory selected");
        return;
      }
      UploadStrings(translations, false);
    }

    protected void UploadStrings(IEnumerable<ITranslationSuggestion> translations, bool display)
    {

      if (Editor.Project.ProjectTMController == null ||
            Editor.Project.ProjectTMController.TMConnections.Count == 0)
      {
        Editor.UA.ConfirmOK("There is no translation memory selected");
        return;
      }
      BatchUploadController bu;
      // When the table holds pairs, the languages come from the project; otherwise the selected
      // translation unit's first and second entries supply them.
      if (SegmentTable.Pairs != null)
      {
        bu = new BatchUploadController(SourceLanguage, TargetLanguage, Editor.Project.ProjectTMController, UploadSetting, Editor.CurrentUrl.ToFileSystemPath(), ((LingoFile)Editor.Project).BaseUrl.GetFileName(), null);
      }
      else
      {
        bu = new BatchUploadController(SegmentTable.TranslationUnits[SegmentTable.FirstSelectedRowIndex][0].Language, SegmentTable.TranslationUnits[SegmentTable.FirstSelectedRowIndex][1].Language, Editor.Project.ProjectTMController, UploadSetting, Editor.CurrentUrl.ToFileSystemPath(), ((LingoFile)Editor.Project).BaseUrl.GetFileName(), null);
      }
      bu.TranslationsToUpload = translations;
      bu.Upload();
      // Without upload info, the method returns before any reload, cache update or status message.
      if (bu.UploadInfo == null)
      {
        return;
      }
      string status;
      // Known statuses get a short message; any other status falls back to its enum name.
      switch (bu.UploadInfo.Status)
      {
        case UploadStatus.Replaced:
          status = String.Format("Replaced \"{0}\"", bu.UploadInfo.TranslationMemorySegment.DisplayString);
          break;
        case UploadStatus.Uploaded:
          status = "Added to TM";
          break;
        case UploadStatus.SegmentUpdated:
          status = "Updated segment";
          break;
        case UploadStatus.ExactMatchConflict:
          status = String.Format("Found conflict: \"{0}\"", bu.UploadInfo.TranslationMemorySegment);
          break;
        case UploadStatus.RejectedDuplicateKey:
          status = "Already in TM";
          break;
        default:
          status = bu.UploadInfo.Status.ToString();
          break;
      }
      //update the current displayed tm
      foreach (TranslationMemoryConnection tm in Editor.Project.ProjectTMController.TMConnections)
      {
        // Each TM that is open in a contained editor other than the active one is reloaded.
        var es = Editor.RootEditor.FindContainedEditor(tm.ConnectionUrl);
        if (es != null && (Editor.RootEditor.FindActiveContainedEditor() != es))
        {
          CommandRouter.TryInvoke(es, this, new FileReloadCommand());
        }
      }
      if (display)
      {
        Editor.UA.Format("Uploaded {0} new segments, updated {1} segments.  Left {2} unchanged. {3} corrected from TM(s).",
                         new object[] { bu.NewCount.ToString(), bu.UpdatedCount.ToString(), bu.UnchangedCount.ToString(), bu.CorrectedCount.ToString() });
        Editor.UA.ConfirmOK();
      }
      // The cache is rewritten from the results first, then LoadSuggestions(true) is called so an
      // overriding pane can refresh from it.
      UpdateCache(translations, bu.Results);

      LoadSuggestions(true);
      
      Editor.ExecContext.SetStatus(status);
    }

    /// <summary>
    /// Updates Editor.TranslationCache after an upload. Results with status Uploaded,
    /// SegmentUpdated, Replaced or RejectedDuplicateKey are joined to the uploaded translations on
    /// result key equals Index, and each becomes an exact match of rank 101. Cache changes happen
    /// only when the table holds pairs, inside an "Update Matches" operation run at the end.
    /// </summary>
    private void UpdateCache(IEnumerable<ITranslationSuggestion> translations, IDictionary<int, IUploadInfo> results)
    {
        var AllMatched = from ui in results.Where(ui => ui.Value.Status == UploadStatus.Uploaded || ui.Value.Status == UploadStatus.SegmentUpdated || ui.Value.Status == UploadStatus.Replaced || ui.Value.Status == UploadStatus.RejectedDuplicateKey)
                         join trans in translations on ui.Key equals trans.Index
                         select new {ExactMatch = new TranslationSuggestion(trans.SourceSegment, trans.TargetSegment, trans.PreContext,
                                                                          trans.PostContext, 101, trans.TMSourceUrl), RowIndex = ui.Key};

        var operation = OperationOriginator.StartOperation("Update Matches");
        if (SegmentTable.Pairs != null)
        {
          foreach (var item in AllMatched) {
              IList<ITranslationSuggestion> suggestions;
              // Under the same "pre source post" key layout as OnEditRetrieveSuggestionCommand,
              // entries with the same source and target are removed. An entry counts only if it is
              // from the same TM, or from any TM when the match has none. The rest are sorted by
              // rank descending and the exact match goes first, so cached ranks 95, 101 (same
              // pair) and 80 become exact, 95, 80.
              if (Editor.TranslationCache.ContainsKey(item.ExactMatch.PreContext + " " + item.ExactMatch.SourceSegment.ComparisonString + " " + item.ExactMatch.PostContext)) 
              {
                  suggestions = Editor.TranslationCache[item.ExactMatch.PreContext + " " + item.ExactMatch.SourceSegment.ComparisonString + " " + item.ExactMatch.PostContext];
                  
                  List<ITranslationSuggestion> otherMatches = suggestions.Where(t => t.SourceSegment.ComparisonString == item.ExactMatch.SourceSegment.ComparisonString && t.TargetSegment.ComparisonString == item.ExactMatch.TargetSegment.ComparisonString && (t.TmSource == item.ExactMatch.TmSource || string.IsNullOrEmpty(item.ExactMatch.TmSource))).ToList();

                  // A Replaced status additionally drops every entry with the same source from
                  // that TM, whatever its target.
                  if (results[item.RowIndex].Status == UploadStatus.Replaced) //If the upload has replaced something on the TM then get rid of any old matches.
                  {
                      List<ITranslationSuggestion> others = new List<ITranslationSuggestion>();
                      for (int i = 0; i < suggestions.Count; i++)
                      {
                          if (suggestions[i].SourceSegment.ComparisonString == item.ExactMatch.SourceSegment.ComparisonString && (suggestions[i].TmSource == item.ExactMatch.TmSource || string.IsNullOrEmpty(item.ExactMatch.TmSource)))
                          {
                              others.Add(suggestions[i]);
                          }
                      }
                      suggestions = suggestions.Except(others).OrderByDescending(t => t.Rank).ToList();
                  }
                  
                  suggestions = suggestions.Except(otherMatches).OrderByDescending(t => t.Rank).ToList();
                  suggestions.Insert(0, item.ExactMatch);
              }
              else
              {
                // A key not yet cached gets a list holding only the exact match.
                suggestions = new List<ITranslationSuggestion>();
                suggestions.Add(item.ExactMatch);
              }
              Editor.TranslationCache[item.ExactMatch.PreContext + " " + item.ExactMatch.SourceSegment.ComparisonString + " " + item.ExactMatch.PostContext] =
                  suggestions;

            // Every other row whose source equals the uploaded source gets a rank-100 suggestion
            // whose target has that row's tokens applied. Its contexts come from its neighbours by
            // position: with 1-based SegNumber, ElementAt(SegNumber - 2) is the previous row and
            // ElementAt(SegNumber) the next.
            var matches = from src in SourceSegments
                          where src.Key.SegNumber - 1 != item.RowIndex
                          where src.Value.Equals(item.ExactMatch.SourceSegment)
                          select new {RowIndex = src.Key.SegNumber-1, Segment = src.Value, Suggestion = new TranslationSuggestion(item.ExactMatch.SourceSegment, src.Value.ApplyTokensTo(item.ExactMatch.TargetSegment), src.Key.SegNumber > 1 ? SourceSegments.ElementAt(src.Key.SegNumber - 2).Value.DisplayString : "", src.Key.SegNumber < SourceSegments.Count() ? SourceSegments.ElementAt(src.Key.SegNumber).Value.DisplayString : "", 100, item.ExactMatch.TMSourceUrl)};
            foreach (var v in matches) {
              IList<ITranslationSuggestion> matchSuggestions;
              if (Editor.TranslationCache.ContainsKey(v.Suggestion.PreContext + " " + v.Segment.ComparisonString + " " + v.Suggestion.PostContext)) {
                matchSuggestions = Editor.TranslationCache[v.Suggestion.PreContext + " " + v.Segment.ComparisonString + " " + v.Suggestion.PostContext];

                // The Replaced rule is applied to these rows as well, keyed on the uploaded row's
                // result.
                if (results[item.RowIndex].Status == UploadStatus.Replaced)
                {
                    List<ITranslationSuggestion> others = new List<ITranslationSuggestion>();
                    for (int i = 0; i < matchSuggestions.Count; i++)
                    {
                        if (matchSuggestions[i].SourceSegment.ComparisonString == v.Segment.ComparisonString && (matchSuggestions[i].TmSource == v.Suggestion.TmSource || string.IsNullOrEmpty(v.Suggestion.TmSource)))
                        {
                            others.Add(matchSuggestions[i]);
                        }
                    }
                    matchSuggestions = matchSuggestions.Except(others).OrderByDescending(t => t.Rank).ToList();
                }

                // The suggestion is added only when no entry has the same source and target
                // comparison strings. The list is then ordered by rank descending, which places
                // the 100 match above lower-ranked ones.
                if (!matchSuggestions.Contains<ITranslationSuggestion>(v.Suggestion, (sug, newSug) => sug.SourceSegment.ComparisonString.Equals(newSug.SourceSegment.ComparisonString) && sug.TargetSegment.ComparisonString.Equals(newSug.TargetSegment.ComparisonString)))
                {
                    matchSuggestions.Insert(0, v.Suggestion);
                }
                if (matchSuggestions.Count > 1)
                {
                    matchSuggestions = matchSuggestions.OrderByDescending(t => t.Rank).ToList();
                }
              } 
              else
              {
                matchSuggestions = new List<ITranslationSuggestion>();
                matchSuggestions.Add(v.Suggestion);
              }
              Editor.TranslationCache[v.Suggestion.PreContext + " " + v.Segment.ComparisonString + " " + v.Suggestion.PostContext] =
                matchSuggestions;
            }

          }
        }

        operation.Run();
    }


    public bool OnTextInsertCommand(CommandContext cc) 
    {
      if(ReadOnly) {
        return false;
      }
      // In the update pass the command is enabled whenever the argument is a string.
      var input = cc.Argument as string;
      if (cc.InUpdate) {
        cc.Enabled = (input != null);
        return true;
      }
     
      // Dialog-style commands open the character map, whose InsertChar events insert at the caret
      // through CharacterMapInsert. Afterwards the drop-down is rebuilt and the favourite, recent
      // and quick character lists are refreshed.
      if (cc.Command is MoreSymbolsCommand || cc.Command is MenuInsertCharacterCommand || cc.Command is TextInsertCharacterMapCommand) {
        var fontName = "Times New Roman"; //default font
        using (var dialog = new CharacterMapDialog()) {
          dialog.InsertChar += CharacterMapInsert;
          dialog.CurrentFont = fontName;
          dialog.Run(this);
        }
        OnMenuInsertCharacterCommand(cc);

        XmlTextKit.XmlTextViewModel.UpdateFavoriteCharacters();
        XmlTextKit.XmlTextViewModel.UpdateRecentlyUsedCharacters();
        XmlTextKit.XmlTextViewModel.UpdateQuickCharacter();
        return true;
      }

      // Only the first character of the argument is inserted.
      input = input.Substring(0, 1);
      
      if (SegmentTable.TargetSegmentEditor != null) {
        // A "Set Translation" operation with a null value is run for the selected row first. The
        // character is then inserted at the caret and the caret moved past it.
        var spath = new DialogPropertyPath(new object[] { "row", SegmentTable.FirstSelectedRowIndex, "attribute", "Translation" });
        var so = Editor.StartOperation("Set Translation");
        var sbag = new PropertyBag();
        sbag[spath] = null;
        var srow = new PropertyChange(Editor, sbag);
        so.AddChange(srow);
        so.Run();
        TextRange textToInsert=new TextRange(SegmentTable.TargetSegmentEditor.TextBox.CaretPosition, SegmentTable.TargetSegmentEditor.TextBox.CaretPosition);
        textToInsert.Text = input;
        SegmentTable.TargetSegmentEditor.TextBox.CaretPosition = textToInsert.End;
      }
      return true;
    }
    
    protected bool OnMenuInsertCharacterCommand(CommandContext cc)
    {
      // Rebuilds the sender's drop-down, if it has one, as three labelled sections followed by a
      // More Symbols entry. The sections are quick characters with hard space and hard hyphen,
      // favourites, and recently used. Favourite and recent lists are built for the fixed default
      // font.
      var dItem = Command.GetDropDownItem(cc.Sender);
      var fontName = "Times New Roman"; //default font

      if (dItem != null) 
      {
        dItem.Items.Clear();
        Command.AddLabelWithStyleTo(dItem, "Quick Character", System.Drawing.FontStyle.Bold);
        Command.AddSeparatorTo(dItem);//returns ToolStripSeparator
        ((TextInsertQuickCharacterCommand)new XmlTextApi.TextInsertQuickCharacterCommand()).AddTo(this, dItem);
        ((TextInsertHardSpaceCommand)new XmlTextApi.TextInsertHardSpaceCommand()).AddTo(this, dItem);
        ((TextInsertHardHyphenCommand)new XmlTextApi.TextInsertHardHyphenCommand()).AddTo(this, dItem);
        
        Command.AddLabelWithStyleTo(dItem, "Favorites", System.Drawing.FontStyle.Bold);
        Command.AddSeparatorTo(dItem);
        ((TextInsertFavoriteCharacterCommand)new XmlTextApi.TextInsertFavoriteCharacterCommand(fontName)).AddTo(this, dItem);

        Command.AddLabelWithStyleTo(dItem, "Recently Used", System.Drawing.FontStyle.Bold);
        Command.AddSeparatorTo(dItem);
        ((TextInsertRecentCharacterCommand)new XmlTextApi.TextInsertRecentCharacterCommand(fontName)).AddTo(this, dItem);

        ((MoreSymbolsCommand)new XmlTextApi.MoreSymbolsCommand()).AddTo(this, dItem);
      }
      return true;
    }
    public void CharacterMapInsert(object sender, CharacterInsertArgs e)
    {
      // The dialog's placeholder result is ignored. Real characters are inserted at the caret,
      // which, unlike in OnTextInsertCommand, is not moved afterwards.
      if (e.CharValue == "No results found.")
        return;

      if (SegmentTable.TargetSegmentEditor != null)
      {
        var textToInsert = new TextRange(SegmentTable.TargetSegmentEditor.TextBox.CaretPosition, SegmentTable.TargetSegmentEditor.TextBox.CaretPosition);
        textToInsert.Text = e.CharValue;
      }
      
    }

    public void SegmentTableSelectAll()
    {
      SegmentTable.SelectAll();
    }

    #endregion
    
    #region Methods

    public virtual void LoadSuggestions(bool cacheSuggestions)
    {
    }

    public virtual void LoadNotes(object focused)
    {
    }

    /// <summary>
    /// Recovers a row's status from a cell background. The first visible cell whose value type is
    /// not int is used, falling back to cell 2, or the last cell when there are fewer. A colour
    /// matching none of the four status colours maps to Untranslated.
    /// </summary>
    public SegmentStatus RowStatusByColor(DataGridViewRow row)
    {
      var cell = row.Cells.Cast<DataGridViewCell>().Where(c => c.Visible && c.ValueType != typeof(int)).FirstOrDefault();
      if (cell == null) {
        cell = row.Cells[Math.Min(2, row.Cells.Count - 1)];
      }
      var color = cell.Style.BackColor;
      if (color.Equals(Segment.kContextMatchColor)) {
        return SegmentStatus.ContextMatch;
      }
      if (color.Equals(Segment.kExactMatchColor)) {
        return SegmentStatus.ExactMatch;
      }
      if (color.Equals(Segment.kFuzzyMatchColor)) {
        return SegmentStatus.FuzzyMatch;
      }
      if (color.Equals(Segment.kApprovedColor)) {
        return SegmentStatus.Approved;
      }
      return SegmentStatus.Untranslated;
    }
    #endregion

    #region IPaneView

      public Pane Pane
      {
          get { return mPane; }
          set { mPane = value; }
      }

      /// <summary>
      /// The view is detached from the pane before the pane closes; without a pane, closing
      /// succeeds at once.
      /// </summary>
      public bool PerformClose()
      {
          if (Pane != null)
          {
              Pane.View = null;
              return Pane.PerformClose();
          }

          return true;
      }

      public void SelectPrimary() { }

      public void UpdateUI() { }

      /// <summary>
      /// The editor is next in the responder chain after this pane.
      /// </summary>
      public IResponder GetNextResponder()
      {
          return Editor;
      }
    #endregion

    public string CurrentWord
    {
      get
      {
        // Reads and replaces the target editor's selected text; the target segment editor must
        // exist.
        return SegmentTable.TargetSegmentEditor.TextBox.Selection.Text;
      }
      set
      {
        SegmentTable.TargetSegmentEditor.TextBox.Selection.Text = value;
      }
    }
    public ITokenizedString WorkingTokenizedString
    {
      get
      {
        return NewTranslation;
      }
      set
      {
        // Both-null and equal values are skipped. Otherwise the selected row's translation is set
        // through a set operation, and Modified is raised only for a non-null value.
        if(NewTranslation == null && value == null) {
          return;
        }
        if(NewTranslation != null && NewTranslation.Equals(value)) {
          return;
        }
        SegmentTable.RunSetOperation(SegmentTable.FirstSelectedRowIndex, "Translation", value, Editor);
        if (value != null) {
          Editor.Modified += 1;
        }
      }
    }

    public ITokenizedString ReferenceTokenizedString
    {
      get
      {
        return Original;
      }
    }

    public string ReferenceSegmentText
    {
      get
      {
        return Original.DisplayString;
      }
    }

    public bool ReadOnly
    {
      get
      {
        // Always false here, so the ReadOnly checks in the retrieve and insert handlers never
        // disable them.
        return false;
      }
    }

    public string WorkingSegmentText
    {
      get
      {
        return NewTranslation.DisplayString;
      }
      set
      {
        // Replaces the whole display text inside the current NewTranslation object directly,
        // without starting an operation.
        NewTranslation.ReplaceText(NewTranslation.DisplayString, value); 
      }
    }

    // Provides the view access to the language being translated
    public string CurrentLanguage { get { return TargetLanguage; } }
  }
}
