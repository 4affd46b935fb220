/*
 * Provides a grid editor for a translation memory database, where each row shows one translation
 * unit's source and target languages and segment texts, backed by TMX XML nodes. Search asks the
 * translation memory wrapper for units that match the registry filter and a language pair. It
 * keeps the returned TMX file, and LoadNode fills each row from the file's units, storing
 * tokenized strings in the cell Tags and display text in the cell Values. Edits pass through
 * RunSetOperation into SetRowColumn, which writes tokenized TMX markup back into the seg element
 * that FetchRelevantNode picks. The translation-view members read and write the single selected
 * row and fall back to RowBeforeRefresh when that selection is lost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;

using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.XmlKit;
using TELTATRO.GridViewEditorKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.LingoTermbaseKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using System.Reflection;

namespace TELTATRO.LingoDatabaseEditorKit
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using System.Windows.Forms;
	using System.Xml;

	using TELTATRO.AppKit;
	using TELTATRO.CoreKit;
	using TELTATRO.GridViewEditorKit;
	using TELTATRO.LingoTermbaseKit;
	using TELTATRO.LingoTranslationMemoryInterfaceKit;
	using TELTATRO.SqlKit;
	using TELTATRO.TextUtilitiesKit;
	using TELTATRO.XmlKit;
	using System.Reflection;

	/// <summary>
	/// Exposes the grid through both translation view interfaces, so other views can read or
	/// replace the current row's source and target text.
	/// </summary>
	public class LingoTranslationMemoryDatabaseGridViewEditor : LingoDatabaseGridViewEditor,
		ILingoDoubleTranslationView, ILingoTranslationView
	{
		/// <summary>
		/// Translation memory location passed to the constructor; the controller is asked for this
		/// memory's language pairs.
		/// </summary>
		private IUrl mTMUrl;
		/// <summary>
		/// Backing field for LoadTMX; setting it through the property also refreshes TMXTUs.
		/// </summary>
		private TMXFile mLoadTMX;

		/// <summary>
		/// Display index of the last row seen as the only selected row. Init sets it to -1, meaning
		/// no row is remembered, and GetSelectedTranslatedSelection updates it.
		/// </summary>
		int RowBeforeRefresh
		{
			get;
			set;
		}

		#region ILingoDoubleTranslationView Members

		public string SourceLanguage
		{
			get
			{
				// With no selection or several selected rows there is no single language to
				// report, so null is returned.
				if ((this.GridView).SelectedRows.Count != 1)
				{
					return null;
				}
				return (this.GridView).SelectedRows[0].Cells["SourceLanguage"].Value as string;
			}
			set
			{
				// The setter expects at least one selected row. The display index is converted to
				// a source index because RunSetOperation addresses rows by source position.
				DataGridViewRow selrow = (this.GridView).SelectedRows[0];
				var index = base.GridView.DisplayIndex2SrcIndex(selrow.Index);
				base.GridView.RunSetOperation(index, "SourceLanguage", value);
			}
		}

		public string TargetLanguage
		{
			get
			{
				if ((this.GridView).SelectedRows.Count != 1)
				{
					return null;
				}
				return (this.GridView).SelectedRows[0].Cells["TargetLanguage"].Value as string;
			}
			set
			{
				DataGridViewRow selrow = (this.GridView).SelectedRows[0];
				var index = base.GridView.DisplayIndex2SrcIndex(selrow.Index);
				base.GridView.RunSetOperation(index, "TargetLanguage", value);
			}
		}

		/// <summary>
		/// Source and translation live in the same row, so both selections return the same row
		/// object.
		/// </summary>
		public virtual object GetSelectedSourceSelection()
		{
			return GetSelectedTranslatedSelection();
		}

		public virtual ITokenizedString GetSelectedSourceText()
		{
			if ((this.GridView).SelectedRows.Count != 1)
			{
				return null;
			}

			DataGridViewCell cell = (this.GridView).SelectedRows[0].Cells["Source"];
			// The Tag holds the tokenized string set by LoadNode, SetRowColumn or the edit Leave
			// handler; the cell Value holds only its display text.
			ITokenizedString toks = cell.Tag as ITokenizedString;

			return toks;
		}


		public virtual object GetSelectedTranslatedSelection()
		{
			// When the selection is not exactly one row, the remembered row is returned if it
			// still exists. Example: row 4 was selected, then a reload cleared the selection; with
			// 10 rows Rows[4] is returned, with 3 rows null is returned.
			if ((this.GridView).SelectedRows.Count != 1)
			{
				if (RowBeforeRefresh < 0)
				{
					return null;
				}
				if (RowBeforeRefresh >= (this.GridView).RowCount)
				{
					return null;
				}
			}
			else
			{
				RowBeforeRefresh = (this.GridView).SelectedRows[0].Index;
			}
			return (this.GridView).Rows[RowBeforeRefresh];
		}

		public virtual ITokenizedString GetSelectedTranslatedText()
		{
			if ((this.GridView).SelectedRows.Count != 1)
			{
				return null;
			}

			DataGridViewCell cell = (this.GridView).SelectedRows[0].Cells["Target"];
			ITokenizedString toks = cell.Tag as ITokenizedString;

			return toks;
		}


		public virtual void SetSelectedTranslatedText(ITokenizedString translation, object selection, bool propagate)
		{
			if (translation == null)
			{
				return;
			}

			// The selection is expected to be a DataGridViewRow, normally one returned by
			// GetSelectedTranslatedSelection.
			DataGridViewRow row = (DataGridViewRow)selection;

			// A row whose index lies outside the grid, such as a row detached by a reload, is
			// replaced by the row at RowBeforeRefresh. The call recurses once; the inequality
			// check stops it when the remembered index is the same one.
			if (row.Index < 0 || row.Index >= (this.GridView).RowCount)
			{
				if (row.Index != RowBeforeRefresh)
				{
					SetSelectedTranslatedText(translation, (this.GridView).Rows[RowBeforeRefresh], propagate);
				}
				return;
			}

			// Compares the new text with the selected row's target and skips the set operation
			// when they are equal.
			if (translation.Equals(GetSelectedTranslatedText()))
			{
				return;
			}

			var index = base.GridView.DisplayIndex2SrcIndex(row.Index);
			base.GridView.RunSetOperation(index, "Target", translation);
		}

		public void SetSelectedSourceText(ITokenizedString corrected, object selection, bool propagate)
		{
			if (corrected == null)
			{
				return;
			}
			// Here the equality check runs before the row is resolved, whereas the target setter
			// checks after resolving it.
			if (corrected.Equals(GetSelectedSourceText()))
			{
				return;
			}

			DataGridViewRow row = (DataGridViewRow)selection;

			if (row.Index < 0 || row.Index >= (this.GridView).RowCount)
			{
				if (row.Index != RowBeforeRefresh)
				{
					SetSelectedSourceText(corrected, (this.GridView).Rows[RowBeforeRefresh], propagate);
				}
				return;
			}
			var index = base.GridView.DisplayIndex2SrcIndex(row.Index);
			base.GridView.RunSetOperation(index, "Source", corrected);
		}

		public virtual void MoveNext()
		{
			// Works from CurrentRow and stays put on the last row. Selection and the current cell
			// move to the next row's Target cell, so that cell is where the next edit happens.
			int index = (this.GridView).CurrentRow.Index;
			if (index == (this.GridView).RowCount - 1)
			{
				return;
			}
			(this.GridView).Rows[index].Selected = false;
			(this.GridView).Rows[index + 1].Selected = true;
			(this.GridView).CurrentCell = (this.GridView).Rows[index+1].Cells["Target"];
		}

		public virtual void MovePrevious()
		{
			int index = (this.GridView).CurrentRow.Index;
			if (index == 0)
			{
				return;
			}
			(this.GridView).Rows[index].Selected = false;
			(this.GridView).Rows[index - 1].Selected = true;
			(this.GridView).CurrentCell = (this.GridView).Rows[index-1].Cells["Target"];
		}

		#endregion

		#region Filter

		/// <summary>
		/// Language pair used to restrict searches. It comes from the project in Init, from the
		/// memory's first pair in Search, or from the toolbar command; null searches without
		/// language codes.
		/// </summary>
		protected LanguagePair LanguagePairFilter
		{
			get;
			set;
		}

		private TMXFile LoadTMX
		{
			get
			{
				return mLoadTMX;
			}
			set
			{
				mLoadTMX = value;
				// Copies the file's units into a list so LoadNode can index them by row position.
				TMXTUs = mLoadTMX.TranslationUnits.ToList();
			}
		}

		private List<TranslationUnit> TMXTUs
		{
			get;
			set;
		}

		#endregion

		#region Constructor

		public override string RegistryRoot
		{
			get { return "LingoTranslationMemoryDatabaseGridViewEditor"; }
		}

		public override string TypeLabel
		{
			get { return "Translation Memory"; }
		}

		public LingoTranslationMemoryDatabaseGridViewEditor(Url tmURL)
			: base()
		{
			// Rows can be deleted, but deletions are only marked; pasting and the properties
			// command are turned off.
			HideExtension = true;
			mTMUrl = tmURL;
			CanPaste = false;
			CanDelete = true;
			MarkDeleted = true;

			mCanRunProperties = false;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		#endregion

		public override bool IsChildNodeAttribute(XmlNode root, string attribute)
		{
			return base.IsChildNodeAttribute(root, attribute);
		}

		public override XmlNode RootDataElement
		{
			get
			{
				if (this.DatabaseDocument == null)
				{
					return base.RootDataElement;
				}
				// The TMX body element's children are the data rows, so the root for loading is
				// the body of the searched document.
				return XmlNodeWrapper.LookupChild(this.DatabaseDocument.DocumentElement, "body");
			}
		}

		public override void Init()
		{
			base.Init();
			// The current project's languages become the initial filter when a project is open.
			IProject proj = RootEditor.GetCurrentProject();

			if (proj != null)
			{
				LanguagePairFilter = this.GetLanguagesFromProject(proj);
			}
			RowBeforeRefresh = -1;
		}

		protected override void InitInfoBar()
		{
			InfoBar.InfoText = "This editor is used to work with a translation memory (TM) database in various ways. You can add, edit, or delete segments in the database. You can also import or export segments via Translation Memory eXchange (TMX) files.";
		}

		protected override void Search()
		{
			// Both counters restart at zero before a search; LoadNode adds one for each row it
			// fills.
			this.SearchResultFullCount = 0;
			this.SearchResultCount = 0;
			if (DatabaseWrapper != null)
			{
				// The stored filter pattern defaults to "*".
				string filter = Registry.GetString("Filter", "*");
				LingoTranslationMemoryDatabaseWrapper dbw = DatabaseWrapper as LingoTranslationMemoryDatabaseWrapper;
				// Wrappers that are not translation memory wrappers take a plain search with no
				// language arguments.
				if (dbw == null)
				{
					DatabaseDocument = DatabaseWrapper.Search(filter);
					this.SearchResultCount = DatabaseWrapper.LastFullCount;
				}
				else
				{
					if (LanguagePairFilter != null)
					{
						LoadTMX = dbw.Search(filter, LanguagePairFilter.SourceLanguage.Code, LanguagePairFilter.TargetLanguage.Code, 0, 0);
						DatabaseDocument = LoadTMX.Document;
					}
					else
					{
						LingoTranslationMemoryController ltm = new LingoTranslationMemoryController();

						if (ltm != null)
						{
							// With no filter set, the first language pair of this memory is
							// adopted, but only when the controller has no connections and the
							// memory reports at least one pair. Otherwise the search below passes
							// null language codes.
							if ((ltm.TMConnections.Count <= 0) && (ltm.GetLanguagePairs(mTMUrl).Count() != 0))
							{
								LanguagePairFilter = ltm.GetLanguagePairs(mTMUrl).First();
							}
						}
						if (LanguagePairFilter != null)
						{
							LoadTMX = dbw.Search(filter, LanguagePairFilter.SourceLanguage.Code, LanguagePairFilter.TargetLanguage.Code, 0, 0);
							DatabaseDocument = LoadTMX.Document;
						}
						else
						{
							LoadTMX = dbw.Search(filter, null, null, 0, 0);
							DatabaseDocument = LoadTMX.Document;
						}
					}

					SearchResultCount = dbw.LastFullCount;
				}
			}
		}

		protected override void Open1(IUrl url)
		{
			Document = new XmlDocument();
			// Document only records the memory's URL as an href attribute; the rows come from
			// DatabaseDocument, which Search fills.
			Document.InnerXml = string.Format("<TranslationMemory href=\"{0}\"/>", url);
		}

		protected override void PostInitCapabilities()
		{
			base.PostInitCapabilities();
		}

		protected override void LoadColumns(GridViewPaneView view)
		{
			// Hidden column holding each row's load position, written by LoadNode and excluded
			// from search.
			DataGridViewTextBoxColumn sortColumn = view.AddStandardTextColumn("SortOrder", "SortOrder", true);
			sortColumn.Visible = false;
			view.SetSearchable(sortColumn, false);

			// Programmatic edit mode makes double-click the only way into editing. The check keeps
			// the handler from being attached again when columns are loaded again.
			if(this.GridView.EditMode != DataGridViewEditMode.EditProgrammatically)
			{
				this.GridView.EditMode = DataGridViewEditMode.EditProgrammatically;

				this.GridView.DoubleClick += new EventHandler(GridView_DoubleClick);
			}

			DataGridViewTextBoxColumn sourceLanguageColumn = view.AddStandardTextColumn("SourceLanguage", "Source Language", true);
			sourceLanguageColumn.ReadOnly = false;
			view.SetSearchable(sourceLanguageColumn,true);

			DataGridViewTextBoxColumn sourceColumn = view.AddStandardTextColumn("Source", "Source", true);
			sourceColumn.ReadOnly = false;
			view.SetSearchable(sourceColumn, true);

			DataGridViewTextBoxColumn targetLanguageColumn = view.AddStandardTextColumn("TargetLanguage", "Target Language", true);
			targetLanguageColumn.ReadOnly = false;
			view.SetSearchable(targetLanguageColumn, true);

			DataGridViewTextBoxColumn targetColumn = view.AddStandardTextColumn("Target", "Target", true);
			targetColumn.ReadOnly = false;
			view.SetSearchable(targetColumn, true);

			this.LoadFillerColumn(view);
		}

		void GridView_DoubleClick(object sender, EventArgs e)
		{
			if (this.GridView.SelectedCells.Count > 0)
			{
				// Cells without a tokenized Tag cannot be edited this way. For the others, the
				// edit box shows TMX markup instead of display text, so inline tags can be edited.
				ITokenizedString tokstr = this.GridView.CurrentCell.Tag as ITokenizedString;
				if (tokstr == null)
				{
					return;
				}
				this.GridView.BeginEdit(false);
				((TextBox)this.GridView.EditingControl).Text = tokstr.TmxString;

				((TextBox)this.GridView.EditingControl).Leave -= new EventHandler(LingoTranslationMemoryDatabaseGridViewEditor_Leave);
				((TextBox)this.GridView.EditingControl).Leave += new EventHandler(LingoTranslationMemoryDatabaseGridViewEditor_Leave);

				// For columns 3 and 5, the cell one column to the left is read as a language code,
				// and that language's right-to-left flag sets the text direction of the edit box.
				if (this.GridView.CurrentCell.ColumnIndex == 3 || this.GridView.CurrentCell.ColumnIndex == 5)
				{
					((TextBox)this.GridView.EditingControl).RightToLeft = XmlLanguageManager.Shared[this.GridView.Rows[this.GridView.CurrentCell.RowIndex].Cells[this.GridView.CurrentCell.ColumnIndex - 1].Value.ToString()].IsRightToLeft ? RightToLeft.Yes : RightToLeft.No;
				}
				else
				{
					((TextBox)this.GridView.EditingControl).RightToLeft = RightToLeft.No;
				}
			}
		}

		void LingoTranslationMemoryDatabaseGridViewEditor_Leave(object sender, EventArgs e)
		{
			// Parses the typed TMX markup back into a tokenized string, stores it in the cell's
			// Tag, puts its display string in the Value, and shows that display text in the edit
			// box.
			ITokenizedString tokstr = TokenizedString.CreateFromTmx(((TextBox)sender).Text);
			this.GridView.CurrentCell.Tag = tokstr;
			this.GridView.CurrentCell.Value = tokstr.ToString();
			((TextBox)this.GridView.EditingControl).Text = this.GridView.CurrentCell.Value.ToString();
		}

		protected override TELTATRO.CoreKit.IDatabaseWrapper CreateDatabaseWrapper()
		{
			return null;
		}

		protected override void LoadData(System.Xml.XmlNode root)
		{
			base.LoadData(root);
		}

		#region Parsing

		public override string CreateNewItemSource()
		{
            // Default languages come from the shared registry and are empty when unset. The source
            // code fills both srclang and the first tuv, so FetchRelevantNode treats the first
            // variant as the source.
            var src = Registry.Shared.GetString("DefaultLanguages/SourceLanguage", String.Empty);
			var tgt = Registry.Shared.GetString("DefaultLanguages/TargetLanguage", String.Empty);
            return "<tu srclang=\"{0}\"><tuv xml:lang=\"{0}\"><seg>New Source</seg></tuv><tuv xml:lang=\"{1}\"><seg>New Target</seg></tuv></tu>".Format(src, tgt);
		}

		public override void SetColumn(System.Xml.XmlNode root, string attribute, string value)
		{
			base.SetColumn(root, attribute, value);
		}

		XmlNode FetchRelevantNode(XmlNode tunode, string attribute)
		{
			// Picks the seg of the first or second tuv. The first tuv is kept when its xml:lang
			// equals srclang for "Source", or differs from it for "Target". Example: srclang "en"
			// with the first tuv "en" gives nodes[0] for Source and nodes[1] for Target; with the
			// first tuv "de" it gives nodes[1] for Source.
			string srclang = XmlNodeWrapper.GetAttributeString(tunode, "srclang", null);
			XmlNodeList nodes = XmlNodeWrapper.LookupChildren(tunode, "tuv");
			XmlNode node = nodes[0];

			string lang = XmlNodeWrapper.GetAttributeString(node, "xml:lang", null);

			if ((attribute == "Source") ^ (srclang == lang))
			{
				node = nodes[1];
			}

			XmlNode seg = XmlNodeWrapper.AquireChild(node, "seg");
			return seg;
		}

		protected override System.Object SetRowColumn(int index, string attribute, PropertyPath rootpath, object value)
		{
			// index is a source index; the display index is needed to find the grid cell.
			int RowIndex = base.GridView.SourceIndex2DisplayIndex(index);
			if ((attribute == "Source") || (attribute == "Target"))
			{
				ITokenizedString tokstr = value as ITokenizedString;
				if (tokstr == null)
				{
					// Plain string values are wrapped in a new TokenizedString, so the cell Tag
					// always holds tokens.
					tokstr = new TokenizedString(value as string);
				}
				DataGridViewCell cell = this.GridView[attribute, RowIndex];
				cell.Tag = tokstr;

				XmlNode node = GetNodeAt(index) as XmlNode;

				node = FetchRelevantNode(node, attribute);

				// The seg's content is replaced with the TMX form of the tokens, and the display
				// form is returned.
				node.InnerXml = tokstr.TmxString;

				return tokstr.DisplayString;
			}
			else if (attribute.EndsWith("Language"))
			{
				// A language cell's Tag holds its tuv node (set by LoadNode), so a new language
				// rewrites that tuv's xml:lang attribute.
				XmlNode node = this.GridView[attribute, RowIndex].Tag as XmlNode;
				XmlNodeWrapper.SetAttributeString(node, "xml:lang", value as string);

				return value;
			}
			return base.SetRowColumn(index, attribute, rootpath, value);
		}

		public override System.Object GetColumn(System.Xml.XmlNode root, string attribute)
		{
			if (attribute == "Source" || attribute == "Target")
			{
				XmlNode node = FetchRelevantNode(root, attribute);

				// Returns the seg's raw inner XML, meaning TMX markup rather than display text.
				return node.InnerXml;
			}

			return base.GetColumn(root, attribute);
		}
		public override System.Object GetDisplayColumn(System.Xml.XmlNode root, string attribute)
		{
			return base.GetDisplayColumn(root, attribute);
		}

		protected override void LoadNode(XmlNode node, System.Windows.Forms.DataGridViewRow row)
		{
			TranslationUnit tu = new TranslationUnit(node);

			// A unit without variants leaves the row empty and is not counted.
			if (tu.Count == 0)
			{
				return;
			}

			row.Cells["SortOrder"].Value = row.Index;

			row.Cells["SourceLanguage"].Value = tu[0].Language;
			row.Cells["SourceLanguage"].Tag = tu[0].Root;

			// The text comes from the TMX snapshot unit at the same position when one exists,
			// otherwise from the node itself; the language cells always come from the node.
			TranslationUnit srcTu = (TMXTUs != null && row.Index >= 0 && row.Index < TMXTUs.Count) ? TMXTUs[row.Index] : tu;
			row.Cells["Source"].Value = srcTu[0].TokenizedString.DisplayString;
			row.Cells["Source"].Tag = srcTu[0].TokenizedString;

			if(tu.Count == 1)
			{
				// A unit with only one variant gets an empty variant added, so the target cells
				// have a variant to read.
				TranslationUnitVariant tuv = new TranslationUnitVariant();

				tu.Add(tuv);
			}

			row.Cells["TargetLanguage"].Value = tu[1].Language;
			row.Cells["TargetLanguage"].Tag = tu[1].Root;

			row.Cells["Target"].Value = srcTu[1].TokenizedString.DisplayString;
			row.Cells["Target"].Tag = srcTu[1].TokenizedString;

			this.SearchResultFullCount += 1;
			this.SearchResultCount += 1;
		}
		#endregion

		protected override GridViewPaneView CreateGridView()
		{
			return new LingoTranslationMemoryDatabaseGridViewPaneView();
		}

		#region Commands
		public override bool OnCommand(CommandContext cc)
		{
			if (cc.Command is ToolsChooseLanguagePairCommand)
			{
				return OnToolsChooseLanguagePairCommand(cc);
			}
			return base.OnCommand(cc);
		}

		protected virtual bool OnToolsChooseLanguagePairCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				// During the update pass the command is enabled only once data is loaded. The pair
				// list is rebuilt when requested, and the current filter is reported as the value.
				cc.Enabled = DatabaseDocument != null;
				if (cc.LoadNewItems)
				{
					var list = new DialogItemList();
					LoadLanguagePairs(list);
					cc.Items = list;
				}
				LanguagePair lp = LanguagePairFilter;
				cc.Value = lp;
				return true;
			}
			var newFilter = cc.Argument as LanguagePair;
			// Unsaved edits lead to a prompt. Cancel aborts; Yes saves and aborts if saving fails;
			// No continues, and the reload below drops the edits.
			if (this.Modified != 0)
			{
				StringBuilder msg = new StringBuilder();
				msg.AppendLine("You need to save or discard changes before changing the language filter.");
				msg.AppendLine("Select 'Yes' to save changes to database and reload with the new filter.");
				msg.AppendLine("Select 'No' to discard changes and reload with the new filter");
				this.UA.Format(msg.ToString());
				DialogResult result = this.UA.ConfirmYesNoCancel();
				if (result == DialogResult.Cancel)
				{
					cc.Aborted = true;
					return true;
				}
				else if (result == DialogResult.Yes)
				{
					if (!this.Save())
					{
						cc.Aborted = true;
						return true;
					}
				}
			}
			// After the filter changes, the data is searched and loaded again, and the first row
			// becomes the selection.
			LanguagePairFilter = newFilter;
			SearchAndLoad();
			this.SelectPrimary();
			GridView.ClearSelection();
			if (GridView.RowCount > 0)
			{
				GridView.Rows[0].Selected = true;
			}
			return true;
		}
		#endregion

		protected virtual void LoadLanguagePairs(DialogItemList list)
		{
			list.Clear();
			LingoTranslationMemoryController ltm = new LingoTranslationMemoryController();

			// When this memory has no database wrapper, the list stays empty.
			if (ltm == null || ltm[mTMUrl].DatabaseWrapper == null)
			{
				return;
			}

			IEnumerable<DialogItem> items;

			if (LanguagePairFilter != null)
			{
				// The current filter is added to the memory's pairs so it stays listed even with
				// no matching entries. The list is sorted by source language, then by target
				// language.
				items = ltm.GetLanguagePairs(mTMUrl).Union(new[] { LanguagePairFilter })
					.OrderBy(p => p.SourceLanguage)
					.ThenBy(p => p.TargetLanguage)
					.Select(p => new DialogItem(p, p.ToString()));
			}
			else
			{
				items = ltm.GetLanguagePairs(mTMUrl).Select(p => new DialogItem(p, p.ToString()));
			}

			list.AddRange(items);
		}

		protected override void BuildStandardToolStripItems(ToolStrip strip)
		{
			base.BuildStandardToolStripItems(strip);
			Command.AddSeparatorTo(strip);
			Command.AddLabelTo(strip, "Language:");
			new ToolsChooseLanguagePairCommand()
				.AddTo(this, strip);
		}

		private LanguagePair GetLanguagesFromProject(IProject proj)
		{
			// Reads the project's languages by reflection. The project assembly is loaded from the
			// application folder, and an ApplicationException is thrown if its DLL is missing. The
			// "Language" property is used as the target language.
			const string kProjectClass = "LingoProject";
			const string kAssemblyName = "TELTATRO.LingoProjectKit";
			const string kTgtLangProp = "Language";
			const string kSrcLangProp = "SourceLanguage";

			Url url = new Url("app:{0}.dll".Format(kAssemblyName));
			if (!url.DoesFileExist())
				throw new ApplicationException();

			Assembly assembly = Assembly.LoadFile(url.ToFileSystemPath());
			Type type = assembly.GetType("{0}.{1}".Format(kAssemblyName, kProjectClass));

			PropertyInfo srcLangProp = type.GetProperty(kSrcLangProp);
			PropertyInfo tgtLangProp = type.GetProperty(kTgtLangProp);

			MethodInfo srcLangMeth = srcLangProp.GetGetMethod();
			MethodInfo tgtLangMeth = tgtLangProp.GetGetMethod();

			string srcLang = (string)srcLangMeth.Invoke(proj, new object[] { });
			string tgtLang = (string)tgtLangMeth.Invoke(proj, new object[] { });

			LanguagePair lp = new LanguagePair(srcLang, tgtLang);

			return lp;
		}

		#region ILingoTranslationView Members


		/// <summary>
		/// Reports the editor's own ReadOnly state to translation views.
		/// </summary>
		bool ILingoTranslationView.ReadOnly
		{
			get { return this.ReadOnly; }
		}
		#endregion
	}
}
