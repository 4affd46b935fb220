/*
 * Edits one TBX termEntry XML node held in Root: its subject, definition and source, its related
 * term or concept reference, its external reference and image links, and a grid of its langSet
 * children. OnDialogInit creates a fresh termEntry if none was supplied, fills the pick lists from
 * the database context, then calls LoadColumns and LoadData to copy Root into the controls.
 * Language sets are added or edited through a child EditLanguageSetDialog. CacheNode writes the
 * controls back into Root before each child dialog opens and on accept, so the reload that follows
 * keeps the user's edits. ImageTarget and ExternalReferenceTarget hold the link targets, while the
 * text boxes hold only display text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.AppKit;
using TELTATRO.XmlKit;
using TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel;
using System.ComponentModel;
using TELTATRO.CoreKit;
using System.Data.Objects;
using System.Text.RegularExpressions;

namespace TELTATRO.LingoTermbaseKit
{
	public class EditTermbaseConceptDialog : Dialog
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button mCancel;
		private System.Windows.Forms.Button mOK;
		private System.Windows.Forms.Button mAddLangSet;
		private System.Windows.Forms.ComboBox mRelatedTermsOrConcepts;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TextBox mXRef;
		private System.Windows.Forms.TextBox mImage;
		private System.Windows.Forms.LinkLabel mXRefBrowse;
		private System.Windows.Forms.LinkLabel mImageBrowse;
		private CustomDataGridView mLangSets;
		private System.Windows.Forms.Button mRemove;
		private System.Windows.Forms.Button mEdit;
		private System.Windows.Forms.Panel mTop;
		private System.Windows.Forms.TextBox mSource;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.ComboBox mSubjects;
		private System.Windows.Forms.TextBox mDefinition;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;

		public ITermbase Termbase { get; set; }
		private CustomDataGridView GridView
		{
			get { return mLangSets; }
			set { mLangSets = value; }
		}

		private Termbase LingoTermbase
		{
			get
			{
				// The as-cast yields null when Termbase is some other ITermbase, and DataContext
				// then returns null too.
				return Termbase as Termbase;
			}
		}

		private LingoTermbaseDataContextLite DataContext
		{
			get
			{
				if (LingoTermbase == null)
					return null;
				return LingoTermbase.TermbaseDataContext;
			}
		}

		private Editor Editor { get { return CommandRouter.FindEditor(Caller); } }
		public XmlNode Root { get; set; }
		public XmlDocument ReferenceDocument { get; set; }
		/// <summary>
		/// Counter rather than flag so nested LoadData calls stay balanced; it is non-zero while
		/// controls are being filled from Root.
		/// </summary>
		protected int Loading { get; set; }

		private bool HasLocalizedDefinitions
		{
			get
			{
				XmlNodeList elements = Root.LookupDescendantsWithAttribute("descrip", "type", "definition");
				// A definition counts as localized only when its parent or grandparent is a
				// langSet; a concept-level definition directly under Root does not count.
				XmlNode localdef = elements.Cast<XmlNode>().Where(node => (node.ParentNode.Name == "langSet") ||
					(node.ParentNode.ParentNode != null && node.ParentNode.ParentNode.Name == "langSet")).FirstOrDefault();
				return (localdef != null);
			}
		}

		private static System.Text.RegularExpressions.Regex smReferenceShortener =
		  new System.Text.RegularExpressions.Regex(@"^(https?|file)://(www\.)?", RegexOptions.IgnoreCase);

		private String ImageTarget { get; set; }

		private String ExternalReferenceTarget { get; set; }

		/// <summary>
		/// Static, so ids stay unique across every dialog instance in the process: the first new
		/// concept gets "neweid1", the next "neweid2".
		/// </summary>
		public static Int32 NewConceptsAdded { get; set; }

		private IEnumerable<String> ExcludedConcepts
		{
			get
			{
				// Root's own id is excluded so a concept cannot be picked as its own related
				// concept.
				if (Root != null)
					yield return Root.GetID();
			}
		}

		private IEnumerable<String> ExcludedTerms
		{
			get
			{
				if (Root != null)
				{
					// Ids of every tig with an id under Root, so the concept's own terms are
					// dropped from the related list.
					var terms = Root.LookupDescendantsWithAttribute("tig", "id", null).Cast<XmlNode>().Select(n => n.GetID());
					foreach (var t in terms)
						yield return t;
				}
			}
		}

		private IEnumerable<DialogItem> UnsavedConceptItems
		{
			get
			{
				if (ReferenceDocument != null)
				{
					// Concepts in the surrounding document whose id starts with "new" are not in
					// the database yet, so they are offered here, skipping Root itself.
					var items = ReferenceDocument.DocumentElement.LookupDescendantsWithAttribute(Root.Name, "id", null)
						.Cast<XmlNode>()
						.Select(n => new { n, nid = n.GetID() })
						.Where(c => c.nid.StartsWith("new") && !c.nid.Equals(Root.GetID()))
						.Select(c => new DialogItem(c.nid, c.n.ToTbxTermEntrySummary()));
					foreach (var item in items)
						yield return item;
				}
			}
		}

		private IEnumerable<DialogItem> UnsavedTermItems
		{
			get
			{
				if (ReferenceDocument != null)
				{
					// This includes unsaved terms of this concept as well; CleanupPickList drops
					// those through ExcludedTerms.
					var items = ReferenceDocument.DocumentElement.LookupDescendantsWithAttribute("tig", "id", null)
					  .Cast<XmlNode>()
					  .Select(n => new { n, nid = n.GetID() })
					  .Where(c => c.nid.StartsWith("new"))
					  .Select(c => new DialogItem(c.nid, c.n.ToTbxTermSummary()));
					foreach (var item in items)
						yield return item;
				}
			}
		}

		public EditTermbaseConceptDialog()
			: base()
		{
			InitializeComponent();
			this.WrapInHorizontalSplitter(mTop, mLangSets);
			HelpSystemCSHID = "Termbase_Concept_Dialog";
		}
		protected override void OnSelectedIndexChanged(Control c)
		{
			base.OnSelectedIndexChanged(c);
		}
		/// <summary>
		/// Returns true when the click was handled here; any other control goes to the base class.
		/// </summary>
		protected override Boolean OnControlClicked(Control c)
		{
			if (c == mXRefBrowse)
			{
				using (ExternalReferenceDialog refdlg = new ExternalReferenceDialog())
				{
					refdlg.ExternalReference = ExternalReferenceTarget;
					refdlg.DisplayText = GetControlString(mXRef);
					var result = refdlg.Run(this);
					// On cancel the stored target and display text stay as they were.
					if (result == DialogResult.Cancel)
						return true;
					ExternalReferenceTarget = refdlg.ExternalReference;
					SetControl(mXRef, refdlg.DisplayText);
					RefreshLabels();
				}
				return true;
			}
			else if (c == mImageBrowse)
			{
				using (ImageReferenceDialog imgdlg = new ImageReferenceDialog())
				{
					imgdlg.ImageReference = ImageTarget;
					imgdlg.DisplayText = GetControlString(mImage);
					var result = imgdlg.Run(this);
					if (result == DialogResult.Cancel)
						return true;
					ImageTarget = imgdlg.ImageReference;
					SetControl(mImage, imgdlg.DisplayText);
					RefreshLabels();
				}
				return true;
			}
			if (c == mAddLangSet)
			{
				// Root must hold the current field values first, because LoadData below rereads
				// every control from Root and would otherwise discard unsaved edits.
				CacheNode();
				using (var dlg = new EditLanguageSetDialog())
				{
					dlg.Termbase = this.Termbase;
					var result = dlg.Run(this);
					// A language set with no inner text is discarded rather than appended.
					if (result == DialogResult.Cancel || String.IsNullOrEmpty(dlg.Root.InnerText))
						return true;
					Root.AppendChildWithClone(dlg.Root);
				}
				// Columns are rebuilt before the data because the new language set may have more
				// terms than any column set up so far.
				LoadColumns();
				LoadData();
				return true;
			}
			else if (c == mRemove)
			{
				// MultiSelect is off and OnUpdateUI enables this button only when a row is
				// selected, so the first selected row is the one to remove.
				var row = GridView.SelectedRows[0].Tag as XmlNode;
				// The langSet and each of its tig terms are only marked for deletion and stay in
				// Root; just the grid row is removed.
				row.MarkForDeletion();
				var elements = row.LookupDescendantsWithAttribute("tig", "id", null);
				if (elements != null)
				{
					foreach (XmlNode node in elements)
					{
						node.MarkForDeletion();
					}
				}
				GridView.RemoveSelectedRows();
				return true;
			}
			else if (c == mEdit)
			{
				CacheNode();
				var row = GridView.SelectedRows[0].Tag as XmlNode;
				// The child dialog edits the row node in place, so this deep copy is the snapshot
				// used to undo its changes on cancel.
				var clone = row.CloneNode(true);
				using (var dlg = new EditLanguageSetDialog())
				{
					dlg.Termbase = this.Termbase;
					dlg.Root = row;
					var result = dlg.Run(this);
					if (result == DialogResult.Cancel)
					{
						// When the node changed, the snapshot replaces it in the tree and the
						// row's Tag is pointed at the snapshot so later Edit or Remove act on the
						// node that is actually in Root.
						if (clone.OuterXml != row.OuterXml)
						{
							row.ParentNode.ReplaceChild(clone, row);
							GridView.SelectedRows[0].Tag = clone;
						}
						return true;
					}
				}
				LoadColumns();
				LoadData();
				return true;
			}
			return base.OnControlClicked(c);
		}
		protected override void OnDialogInit(EventArgs e)
		{
			base.OnDialogInit(e);
			if (Root == null)
				Root = MakeNewTermEntry();
			// Without Registry.Shared no pick lists are filled and nothing from Root is shown.
			if (Registry.Shared != null)
			{
				GridView.CellDoubleClick += EditOnDoubleClick;
				LoadColumns();
				ClearList(mSubjects);
				AddList(mSubjects, String.Empty);
				InitPickList(mSubjects, DataContext.Subjects, g => g.Name, g => g.Name);
				ClearList(mRelatedTermsOrConcepts);
				AddList(mRelatedTermsOrConcepts, String.Empty);
				// Values carry a prefix and the database id, for example term 42 becomes "tid42"
				// and concept 7 becomes "eid7", so one list can hold both kinds.
				InitPickList(mRelatedTermsOrConcepts, DataContext.Terms, g => String.Format("tid{0}", g.id), g => g.ToString());
				CleanupPickList(mRelatedTermsOrConcepts, UnsavedTermItems, ExcludedTerms);
				InitPickList(mRelatedTermsOrConcepts, DataContext.Concepts, g => String.Format("eid{0}", g.id), g => g.ToString());
				CleanupPickList(mRelatedTermsOrConcepts, UnsavedConceptItems, ExcludedConcepts);
				LoadData();
			}
		}

		private XmlNode MakeNewTermEntry()
		{
			var creator = XmlNodeCreator.SafeCreate("termEntry");
			// Pre-increment starts at 1; the "new" prefix is what UnsavedConceptItems and
			// UnsavedTermItems test for.
			creator.SetAttribute("id", "neweid" + (++NewConceptsAdded));
			return creator.Node;
		}
		protected override void OnDialogVisible(EventArgs e)
		{
			base.OnDialogVisible(e);
		}
		protected override void OnUpdateUI(Control c)
		{
			mEdit.Enabled = mRemove.Enabled = (GridView.SelectedRows.Count > 0);
			RefreshLabels();
			base.OnUpdateUI(c);
		}
		protected override void OnResize(EventArgs e)
		{
			RefreshLabels();
			base.OnResize(e);
		}
		protected override void OnValidateInput(CancelEventArgs e)
		{
			base.OnValidateInput(e);
		}
		protected override void OnAcceptInput(EventArgs e)
		{
			CacheNode();
			base.OnAcceptInput(e);
		}
		private void EditOnDoubleClick(Object sender, DataGridViewCellEventArgs e)
		{
			// An index of -1 means a header cell was double-clicked, which should not open the
			// editor.
			if (e.ColumnIndex == -1 || e.RowIndex == -1)
				return;
			mEdit.PerformClick();
		}
		private void CacheNode()
		{
			Root.SetTbxSubject(GetControlString(mSubjects));
			var source = GetControlString(mSource);
			var definition = GetControlString(mDefinition);
			Root.SetTbxDefinition(definition, source);
			var reference = GetControlString(mRelatedTermsOrConcepts);
			// The blank entry clears the reference target by passing null.
			if (!String.IsNullOrEmpty(reference))
			{
				Root.SetTbxReferenceTarget(reference);
			}
			else
			{
				Root.SetTbxReferenceTarget(null);
			}
			// If the display text is null, the target itself is stored as the display text.
			Root.SetTbxExternalReferenceText(GetControlString(mXRef) ?? ExternalReferenceTarget);
			Root.SetTbxExternalReferenceTarget(ExternalReferenceTarget);
			Root.SetTbxImageText(GetControlString(mImage) ?? ImageTarget);
			Root.SetTbxImageTarget(ImageTarget);
		}
		private void RefreshLabels()
		{
			RefreshLabel("External Reference:", ExternalReferenceTarget, mXRefBrowse, mXRef);
			RefreshLabel("Image:", ImageTarget, mImageBrowse, mImage);
		}
		private void RefreshLabel(String basetext, String targettext, Label label, Control newWidth)
		{
			StringBuilder labeltext = new StringBuilder(basetext);
			if (!String.IsNullOrEmpty(targettext))
				labeltext.AppendFormat(" ({0})", smReferenceShortener.Replace(targettext, String.Empty));
			SetControl(label, labeltext);
		}

		private void InitPickList<T, TKey>(ComboBox c, ObjectSet<T> table, Func<T, TKey> code, Func<T, String> label)
			where T : class
		{
			// Keys are the prefixed strings, so ordering is textual: "tid10" sorts before "tid2".
			var items = table.OrderBy(code).Select(item => new DialogItem(code(item), label(item)));
			AddList(c, items.ToArray(), false);
			c.SelectedIndex = 0;
		}
		private void CleanupPickList<T>(ComboBox c, IEnumerable<DialogItem> unsaved, IEnumerable<T> exclude)
		{
			AddList(c, unsaved.ToArray(), false);
			// Each item's Value is cast to T and kept only if it is not in the exclusion list; a
			// Value of another type makes the cast throw.
			var with = c.Items.Cast<DialogItem>().Where(di => !exclude.Contains((T)di.Value));
			AddList(c, with.ToArray(), true);
		}

		private void LoadColumns()
		{
			// Rows go first since columns are about to change; the column set depends on Root's
			// current content.
			GridView.Rows.Clear();
			GridView.Columns.Clear();
			GridView.AllowUserToAddRows = false;
			GridView.AllowUserToResizeColumns = false;
			GridView.AllowUserToOrderColumns = true;
			GridView.BorderStyle = BorderStyle.Fixed3D;
			GridView.MultiSelect = false;
			GridView.RowHeadersVisible = false;
			GridView.BackgroundColor = System.Drawing.Color.White;
			GridView.GridColor = GridView.BackgroundColor;
			GridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			GridView.AddStandardTextColumn("Language", "Language", true);
			if (HasLocalizedDefinitions)
				GridView.AddStandardTextColumn("Definition", "Definition", true);
			// For language sets with 2 and 3 terms this adds Term_0 to Term_2, headed "Term 1" to
			// "Term 3".
			for (int i = 0; i < CalculateGreatestTermCount(); i++)
			{
				GridView.AddStandardTextColumn("Term_" + i.ToString(), String.Format("Term {0}", (i + 1).ToString()), true);
			}
			GridView.AddFillerColumn();
		}

		private int CalculateGreatestTermCount()
		{
			var langsets = Root.LookupChildren("langSet");
			if (langsets == null || langsets.Count == 0)
				return 0;
			// Max is reached only with at least one langSet, since an empty list returned 0 above.
			var counts = langsets.Cast<XmlNode>().Select(lsnode => lsnode.LookupChildren("tig").Count);
			var max = counts.Max();
			return max;
		}
		protected virtual void LoadData()
		{
			try
			{
				Loading += 1;
				LoadDefinition();
				LoadInternalReference();
				SetControl(mXRef, Root.GetTbxExternalReferenceText());
				ExternalReferenceTarget = Root.GetTbxExternalReferenceTarget();
				SetControl(mSubjects, Root.GetTbxSubject());
				SetControl(mImage, Root.GetTbxImageText());
				ImageTarget = Root.GetTbxImageTarget();
				RefreshLabels();
				GridView.Rows.Clear();
				// The Definition column exists only if HasLocalizedDefinitions was true when
				// LoadColumns last ran.
				bool hasDef = GridView.Columns.Contains("Definition");
				var languages = Root.LookupChildren("langSet");
				foreach (XmlNode node in languages)
				{
					var rowIndex = GridView.Rows.Add();
					var row = GridView.Rows[rowIndex];
					// The row keeps its langSet node so Remove and Edit can find it.
					row.Tag = node;
					var lang = node.GetTbxLanguage();
					row.Cells["Language"].Value = lang.Language;
					if (hasDef)
						LoadLocalizedDefinition(row, node);
					LoadTermFields(row, node);
				}
			}
			finally { Loading -= 1; }
		}

		private void LoadInternalReference()
		{
			var reference = Root.GetTbxReferenceTarget();
			// An empty reference leaves the combo box on whatever item it already shows.
			if (String.IsNullOrEmpty(reference))
				return;
			SetControl(mRelatedTermsOrConcepts, reference);
		}
		private void LoadLocalizedDefinition(DataGridViewRow row, XmlNode langset)
		{
			var defn = langset.GetTbxDefinition();
			if (defn.ContainsKey("Definition"))
				row.Cells["Definition"].Value = defn["Definition"];
		}
		private void LoadDefinition()
		{
			System.Collections.Generic.IDictionary<String, String> defn = Root.GetTbxDefinition();
			if (defn.Count == 0)
				return;
			if (defn.ContainsKey("Source"))
				SetControl(mSource, defn["Source"]);
			SetControl(mDefinition, defn["Definition"]);
		}
		private void LoadTermFields(DataGridViewRow row, XmlNode langset)
		{
			var terms = langset.LookupChildren("tig");
            // The nth tig goes into column Term_n; LoadColumns made enough columns for the largest
            // language set.
            Int32 ctr = 0;
			foreach (XmlNode term in terms)
			{
            	String key = String.Format("Term_{0}", ctr.ToString());
                row.Cells[key].Value = term.GetTbxTermText();
				++ctr;
			}
		}
		protected override void Dispose(Boolean disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the controls; mOK and mCancel carry DialogResult values and act as the Accept
		/// and Cancel buttons.
		/// </summary>
		private void InitializeComponent()
		{
			System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
			this.mCancel = new System.Windows.Forms.Button();
			this.mOK = new System.Windows.Forms.Button();
			this.mAddLangSet = new System.Windows.Forms.Button();
			this.mRelatedTermsOrConcepts = new System.Windows.Forms.ComboBox();
			this.label13 = new System.Windows.Forms.Label();
			this.mXRef = new System.Windows.Forms.TextBox();
			this.mImage = new System.Windows.Forms.TextBox();
			this.mXRefBrowse = new System.Windows.Forms.LinkLabel();
			this.mImageBrowse = new System.Windows.Forms.LinkLabel();
			this.mLangSets = new TELTATRO.AppKit.CustomDataGridView();
			this.mRemove = new System.Windows.Forms.Button();
			this.mEdit = new System.Windows.Forms.Button();
			this.mTop = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.mSource = new System.Windows.Forms.TextBox();
			this.label15 = new System.Windows.Forms.Label();
			this.mSubjects = new System.Windows.Forms.ComboBox();
			this.mDefinition = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.mLangSets)).BeginInit();
			this.mTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// mCancel
			// 
			this.mCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mCancel.CausesValidation = false;
			this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancel.Location = new System.Drawing.Point(448, 704);
			this.mCancel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
			this.mCancel.Name = "mCancel";
			this.mCancel.Size = new System.Drawing.Size(79, 23);
			this.mCancel.TabIndex = 14;
			this.mCancel.Text = "Cancel";
			// 
			// mOK
			// 
			this.mOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.mOK.Location = new System.Drawing.Point(363, 704);
			this.mOK.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
			this.mOK.Name = "mOK";
			this.mOK.Size = new System.Drawing.Size(79, 23);
			this.mOK.TabIndex = 13;
			this.mOK.Text = "OK";
			// 
			// mAddLangSet
			// 
			this.mAddLangSet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.mAddLangSet.Location = new System.Drawing.Point(13, 449);
			this.mAddLangSet.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
			this.mAddLangSet.Name = "mAddLangSet";
			this.mAddLangSet.Size = new System.Drawing.Size(61, 23);
			this.mAddLangSet.TabIndex = 2;
			this.mAddLangSet.Text = "Add...";
			// 
			// mRelatedTermsOrConcepts
			// 
			this.mRelatedTermsOrConcepts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mRelatedTermsOrConcepts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mRelatedTermsOrConcepts.FormattingEnabled = true;
			this.mRelatedTermsOrConcepts.Location = new System.Drawing.Point(12, 643);
			this.mRelatedTermsOrConcepts.Name = "mRelatedTermsOrConcepts";
			this.mRelatedTermsOrConcepts.Size = new System.Drawing.Size(516, 21);
			this.mRelatedTermsOrConcepts.TabIndex = 12;
			// 
			// label13
			// 
			this.label13.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(12, 615);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(129, 13);
			this.label13.TabIndex = 11;
			this.label13.Text = "Related Term or Concept:";
			// 
			// mXRef
			// 
			this.mXRef.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mXRef.Location = new System.Drawing.Point(317, 531);
			this.mXRef.MaxLength = 100;
			this.mXRef.Name = "mXRef";
			this.mXRef.Size = new System.Drawing.Size(211, 20);
			this.mXRef.TabIndex = 8;
			// 
			// mImage
			// 
			this.mImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mImage.Location = new System.Drawing.Point(317, 567);
			this.mImage.MaxLength = 100;
			this.mImage.Name = "mImage";
			this.mImage.Size = new System.Drawing.Size(211, 20);
			this.mImage.TabIndex = 10;
			this.mImage.Tag = "i";
			// 
			// mXRefBrowse
			// 
			this.mXRefBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mXRefBrowse.AutoEllipsis = true;
			this.mXRefBrowse.Location = new System.Drawing.Point(23, 534);
			this.mXRefBrowse.Name = "mXRefBrowse";
			this.mXRefBrowse.Size = new System.Drawing.Size(282, 13);
			this.mXRefBrowse.TabIndex = 7;
			this.mXRefBrowse.TabStop = true;
			this.mXRefBrowse.Text = "External Reference:";
			// 
			// mImageBrowse
			// 
			this.mImageBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mImageBrowse.AutoEllipsis = true;
			this.mImageBrowse.Location = new System.Drawing.Point(23, 570);
			this.mImageBrowse.Name = "mImageBrowse";
			this.mImageBrowse.Size = new System.Drawing.Size(282, 13);
			this.mImageBrowse.TabIndex = 9;
			this.mImageBrowse.TabStop = true;
			this.mImageBrowse.Text = "Related Image:";
			// 
			// mLangSets
			// 
			this.mLangSets.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mLangSets.AutoCommitCheckBoxes = false;
			this.mLangSets.AutoPatchHeaderCellsWithNonBreakingSpaces = true;
			this.mLangSets.AutoSaveSettings = true;
			this.mLangSets.AutoSelectOnRightClick = true;
			this.mLangSets.BackgroundColor = System.Drawing.Color.White;
			this.mLangSets.BorderColor = System.Drawing.Color.DarkGray;
			this.mLangSets.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.mLangSets.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.mLangSets.DisplayRowIndeces = false;
			this.mLangSets.HandleClipboardCommands = true;
			this.mLangSets.ListValueColumn = null;
			this.mLangSets.Location = new System.Drawing.Point(12, 146);
			this.mLangSets.Name = "mLangSets";
			this.mLangSets.RemoveRowsOnDelete = false;
			this.mLangSets.RemoveSelectedRowsOnDelete = false;
			stringFormat1.Alignment = System.Drawing.StringAlignment.Far;
			stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat1.Trimming = System.Drawing.StringTrimming.Character;
			this.mLangSets.RowIndexFormat = stringFormat1;
			this.mLangSets.RowIndexFormatRightMargin = 5;
			this.mLangSets.SaveColumnOrder = true;
			this.mLangSets.SaveUniqueColumnOrder = true;
			this.mLangSets.ShowColumnHeaderContextMenu = false;
			this.mLangSets.Size = new System.Drawing.Size(516, 297);
			this.mLangSets.SupportsFind = false;
			this.mLangSets.SupportsReplace = false;
			this.mLangSets.SyncXml = false;
			this.mLangSets.SyncXmlChild = "Node";
			this.mLangSets.SyncXmlFromChildValues = false;
			this.mLangSets.SyncXmlRoot = "Root";
			this.mLangSets.TabIndex = 1;
			this.mLangSets.UpdateSelectedCheckBoxesInBulk = false;
			this.mLangSets.WithinInit = false;
			// 
			// mRemove
			// 
			this.mRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.mRemove.Location = new System.Drawing.Point(80, 449);
			this.mRemove.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
			this.mRemove.Name = "mRemove";
			this.mRemove.Size = new System.Drawing.Size(61, 23);
			this.mRemove.TabIndex = 3;
			this.mRemove.Text = "Remove";
			// 
			// mEdit
			// 
			this.mEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.mEdit.Location = new System.Drawing.Point(147, 449);
			this.mEdit.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
			this.mEdit.Name = "mEdit";
			this.mEdit.Size = new System.Drawing.Size(61, 23);
			this.mEdit.TabIndex = 4;
			this.mEdit.Text = "Edit...";
			// 
			// mTop
			// 
			this.mTop.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mTop.Controls.Add(this.label1);
			this.mTop.Controls.Add(this.label2);
			this.mTop.Controls.Add(this.mSource);
			this.mTop.Controls.Add(this.label15);
			this.mTop.Controls.Add(this.mSubjects);
			this.mTop.Controls.Add(this.mDefinition);
			this.mTop.Location = new System.Drawing.Point(12, 1);
			this.mTop.MinimumSize = new System.Drawing.Size(300, 139);
			this.mTop.Name = "mTop";
			this.mTop.Size = new System.Drawing.Size(515, 176);
			this.mTop.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(252, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(54, 13);
			this.label1.TabIndex = 4;
			this.label1.Text = "Definition:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(3, 10);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(46, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Subject:";
			// 
			// mSource
			// 
			this.mSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mSource.Location = new System.Drawing.Point(3, 107);
			this.mSource.Name = "mSource";
			this.mSource.Size = new System.Drawing.Size(246, 20);
			this.mSource.TabIndex = 3;
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(3, 77);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(44, 13);
			this.label15.TabIndex = 2;
			this.label15.Text = "Source:";
			// 
			// mSubjects
			// 
			this.mSubjects.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mSubjects.FormattingEnabled = true;
			this.mSubjects.Location = new System.Drawing.Point(3, 37);
			this.mSubjects.Name = "mSubjects";
			this.mSubjects.Size = new System.Drawing.Size(246, 21);
			this.mSubjects.TabIndex = 1;
			// 
			// mDefinition
			// 
			this.mDefinition.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.mDefinition.Location = new System.Drawing.Point(255, 37);
			this.mDefinition.Multiline = true;
			this.mDefinition.Name = "mDefinition";
			this.mDefinition.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.mDefinition.Size = new System.Drawing.Size(257, 127);
			this.mDefinition.TabIndex = 5;
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(314, 501);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(68, 13);
			this.label3.TabIndex = 6;
			this.label3.Text = "Display Text:";
			// 
			// label4
			// 
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(12, 501);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(90, 13);
			this.label4.TabIndex = 5;
			this.label4.Text = "Associated Links:";
			// 
			// EditTermbaseConceptDialog
			// 
			this.AcceptButton = this.mOK;
			this.CancelButton = this.mCancel;
			this.ClientSize = new System.Drawing.Size(540, 737);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.mTop);
			this.Controls.Add(this.mLangSets);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.mEdit);
			this.Controls.Add(this.mRemove);
			this.Controls.Add(this.mImageBrowse);
			this.Controls.Add(this.mXRefBrowse);
			this.Controls.Add(this.mImage);
			this.Controls.Add(this.mXRef);
			this.Controls.Add(this.mRelatedTermsOrConcepts);
			this.Controls.Add(this.label13);
			this.Controls.Add(this.mAddLangSet);
			this.Controls.Add(this.mOK);
			this.Controls.Add(this.mCancel);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(434, 475);
			this.Name = "EditTermbaseConceptDialog";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Termbase Concept";
			((System.ComponentModel.ISupportInitialize)(this.mLangSets)).EndInit();
			this.mTop.ResumeLayout(false);
			this.mTop.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}

}
