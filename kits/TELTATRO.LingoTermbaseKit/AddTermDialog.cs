/*
 * A dialog that collects a source and a target term, the context text around each, and their two
 * languages, and turns them into a TBX-style termEntry XML node held in EntryNode. With no
 * EntryNode, CacheNode builds a new entry with two langSet/tig children when the input is
 * accepted. With an EntryNode given, OnDialogInit loads its first two langSets into the text boxes
 * through UncacheNode, and CacheNode later writes the edits back into those same nodes. In each
 * box the selected text becomes the term and the whole text becomes the context, and
 * RefreshTextBoxes selects the term again. The Advanced button hands the cached node to
 * EditTermbaseConceptDialog.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using TELTATRO.AppKit;
using TELTATRO.ControlsKit;
using TELTATRO.CoreKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XmlKit;

using System.Xml;

namespace TELTATRO.LingoTermbaseKit
{
	public partial class AddTermDialog : Dialog
	{
		/// <summary>
		/// Cached terms. The property getters fall back to the full context text when these are
		/// null or empty.
		/// </summary>
		private string mSourceTerm;
		private string mTargetTerm;
		private string mSourceLanguage;
		private string mTargetLanguage;

		/// <summary>
		/// The langSet elements of EntryNode used for the source and target sides.
		/// PrepareSourceAndTarget drops them once they are detached from the tree.
		/// </summary>
		protected XmlNode SourceNode { get; set; }

		protected XmlNode TargetNode { get; set; }

		public ITermbaseAdminController TermbaseAdminController { get; set; }

		public string SourceTerm
		{
			get
			{
				// On first read with no term set, the whole source box text is stored as the term,
				// so later reads return it even after the box changes.
				if (string.IsNullOrEmpty(mSourceTerm))
				{
					mSourceTerm = SourceContext;
				}
				return mSourceTerm;
			}
			set
			{
				mSourceTerm = value;
			}
		}

		public string TargetTerm
		{
			get
			{
				if (string.IsNullOrEmpty(mTargetTerm))
				{
					mTargetTerm = TargetContext;
				}
				return mTargetTerm;
			}
			set
			{
				mTargetTerm = value;
			}
		}

		public string SourceContext
		{
			get { return GetControlString(mSource); }
			set { SetControl(mSource, value); }
		}

		public string TargetContext
		{
			get { return GetControlString(mTarget); }
			set { SetControl(mTarget, value); }
		}

		public XmlDocument ReferenceDocument { get; set; }

		public ITermbase DestinationTermbase { get; set; }

		public string Language1
		{
			get
			{
				if (mSourceLanguage == null)
				{
					// The getter prefers the combo's current value and uses the cached field only
					// when the combo yields no string.
					mSourceLanguage = GetControl(mLanguage1) as string;
				}
				return (GetControl(mLanguage1) as string ?? mSourceLanguage);
			}
			set
			{
				// The check compares only with the cached field, so assigning the cached value
				// again leaves a combo the user changed as it is.
				if (mSourceLanguage == value)
				{
					return;
				}
				mSourceLanguage = value;
				SetControl(mLanguage1, mSourceLanguage);
			}
		}

		public string Language2
		{
			get
			{
				if (mTargetLanguage == null)
				{
					mTargetLanguage = GetControl(mLanguage2) as string;
				}
				return (GetControl(mLanguage2) as string ?? mTargetLanguage);
			}
			set
			{
				if (mTargetLanguage == value)
				{
					return;
				}
				mTargetLanguage = value;
				SetControl(mLanguage2, mTargetLanguage);
			}
		}

		public XmlNode EntryNode { get; set; }

		/// <summary>Whether the concept was edited in the concept dialog (Advanced...), so that <see cref="EntryNode"/> holds more than the two terms.</summary>
		public bool ConceptEdited { get; private set; }

		public AddTermDialog()
			: base()
		{
			InitializeComponent();
			HelpSystemCSHID = "Add_Term_to_Termbase_Dialog_Termbase_Editor";
		}

		protected override void LoadSettings()
		{
			base.LoadSettings();
			ClearList(mTermbases);
			// Only termbases whose Location is "Local" are offered as destinations.
			var dialogItems = from tb in TermbaseAdminController.Termbases
							  where (tb.Location == "Local")
							  select new DialogItem(tb, tb.Name);
			AddList(mTermbases, dialogItems.ToArray(), false);

			// Registry default languages, falling back to en and es, apply only to a new entry. An
			// existing entry takes its languages from its langSets in UncacheNode.
			if (EntryNode == null)
			{
				Language1 = Registry.Shared.GetString("DefaultLanguages/SourceLanguage", "en");
				Language2 = Registry.Shared.GetString("DefaultLanguages/TargetLanguage", "es");
			}
			else
			{
				if (!string.IsNullOrEmpty(EntryNode.InnerText))
				{
					Text = "Edit Termbase Term";
				}
			}
		}

		protected override void SaveSettings()
		{
			base.SaveSettings();

			// The chosen languages become the defaults for the next new term.
			Registry.Shared.Set("DefaultLanguages/SourceLanguage", Language1);
			Registry.Shared.Set("DefaultLanguages/TargetLanguage", Language2);
		}

		protected override void OnAcceptInput(EventArgs e)
		{
			// EntryNode is rebuilt or updated from the text boxes before the base accept handling
			// runs.
			CacheNode();
			base.OnAcceptInput(e);
		}

		protected override void OnDialogInit(EventArgs e)
		{
			base.OnDialogInit(e);

			if (EntryNode != null)
			{
				UncacheNode();
				// Editing an existing entry fixes its termbase, so the list is locked.
				mTermbases.Enabled = false;
			}
		}

		protected override void OnDialogVisible(EventArgs e)
		{
			if (!PreviewMode)
			{
				// Destination order: the one set by the caller, then the controller's writable
				// termbase, then the first local termbase in the list.
				if (DestinationTermbase == null)
				{
					if (TermbaseAdminController.WritableTermbase != null)
					{
						DestinationTermbase = TermbaseAdminController.WritableTermbase;
					}
					else if (mTermbases.Items.Count > 0)
					{
						DestinationTermbase = ((DialogItem)mTermbases.Items[0]).Value as ITermbase;
					}
				}
				if (DestinationTermbase != null)
				{
					SetControl(mTermbases, DestinationTermbase);
				}
			}

			base.OnDialogVisible(e);
			// Selects the term inside its context once the boxes are shown. Because HideSelection
			// is false, the highlight stays visible without focus.
			RefreshTextBoxes();
		}

		protected override void OnSelectedIndexChanged(Control c)
		{
			if (c == (Control)mTermbases)
			{
				DestinationTermbase = GetControl(mTermbases) as ITermbase;
			}
			else
			{
				base.OnSelectedIndexChanged(c);
			}
		}

		protected override void OnValidateInput(CancelEventArgs e)
		{
			base.OnValidateInput(e);
		}

		protected override void OnUpdateUI(Control c)
		{
			string sourceText = GetControlString(mSource);
			string targetText = GetControlString(mTarget);
			// OK is enabled only when both boxes contain non-whitespace text.
			EnableOkButton((sourceText != null) && (targetText != null) && !string.IsNullOrEmpty(sourceText.Trim()) && !string.IsNullOrEmpty(targetText.Trim()));
			base.OnUpdateUI(c);
		}

		protected override bool OnControlClicked(Control c)
		{
			if (c == (Control)mAdvanced)
			{
				// The node is cached first so the concept dialog edits the current terms, not
				// stale XML.
				CacheNode();

				using (EditTermbaseConceptDialog dlg = new EditTermbaseConceptDialog())
				{
					dlg.Termbase = DestinationTermbase;
					dlg.Root = EntryNode;
					dlg.ReferenceDocument = ReferenceDocument;
					// The entry's inner XML is backed up because the concept dialog edits
					// EntryNode in place.
					string backup = EntryNode != null ? EntryNode.InnerXml : string.Empty;
					DialogResult result = dlg.Run(this);

					if (result == DialogResult.Cancel)
					{
						if (EntryNode != null)
						{
							EntryNode.InnerXml = backup;
						}
						// mAdvanced carries DialogResult.Cancel, so the result is reset to None to
						// keep this dialog open after the concept dialog is cancelled.
						DialogResult = DialogResult.None;
						return true;
					}

					// The boxes are reloaded from the edited node, and then this dialog closes
					// with OK.
					UncacheNode();
					ConceptEdited = true;
				}

				DialogResult = DialogResult.OK;
				return true;
			}

			return base.OnControlClicked(c);
		}

		private void CacheNode()
		{
			string sourceSelection = mSource.SelectedText.Trim();
			string targetSelection = mTarget.SelectedText.Trim();
			string sourceText = GetControlString(mSource);
			string targetText = GetControlString(mTarget);
			// Box text is trimmed. Example: a source box "the red car" with "red" selected gives
			// SourceTerm "red" and SourceContext "the red car". With no selection, the term is the
			// whole context.
			if (!string.IsNullOrEmpty(sourceText))
			{
				SourceContext = sourceText.Trim();
			}
			if (!string.IsNullOrEmpty(targetText))
			{
				TargetContext = targetText.Trim();
			}

			if (sourceSelection.Length > 0)
			{
				SourceTerm = sourceSelection;
			}
			else
			{
				SourceTerm = SourceContext;
			}
			if (targetSelection.Length > 0)
			{
				TargetTerm = targetSelection;
			}
			else
			{
				TargetTerm = TargetContext;
			}

			if (EntryNode == null)
			{
				// Text is escaped before it is formatted into the markup below.
				string sanitizedSourceTerm = XmlNodeCreator.ToXmlText(SourceTerm);
				string sanitizedTargetTerm = XmlNodeCreator.ToXmlText(TargetTerm);
				string sanitizedContext = XmlNodeCreator.ToXmlText(SourceContext);
				string sanitizedContext1 = XmlNodeCreator.ToXmlText(TargetContext);

				XmlNodeCreator creator = XmlNodeCreator.SafeCreate("termEntry");
				// The ids come from static counters on the concept and language-set dialogs. They
				// are incremented before use, so successive entries get neweid1, neweid2, and each
				// tig gets a new newtid number.
				creator.SetAttribute("id", string.Format("neweid{0}", ++EditTermbaseConceptDialog.NewConceptsAdded));
				creator.AppendInnerXml(string.Format("<langSet xml:lang=\"{0}\"><tig id=\"newtid{1}\"><term>{2}</term><descrip type=\"context\">{3}</descrip></tig></langSet>", Language1, ++EditLanguageSetDialog.NewTermsAdded, sanitizedSourceTerm, sanitizedContext));
				creator.AppendInnerXml(string.Format("<langSet xml:lang=\"{0}\"><tig id=\"newtid{1}\"><term>{2}</term><descrip type=\"context\">{3}</descrip></tig></langSet>", Language2, ++EditLanguageSetDialog.NewTermsAdded, sanitizedTargetTerm, sanitizedContext1));
				EntryNode = creator.Node;
			}
			else
			{
				// An existing entry is updated in place: the first tig of each langSet gets the
				// term and context, and the langSet gets the current language.
				PrepareSourceAndTarget();
				XmlNode sourceChild = XmlNodeWrapper.AquireChild(SourceNode, "tig");
				sourceChild.SetTbxTermText(SourceTerm);
				sourceChild.SetTbxContext(SourceContext);
				SourceNode.SetTbxLanguage(XmlLanguageManager.Shared[Language1]);

				XmlNode targetChild = XmlNodeWrapper.AquireChild(TargetNode, "tig");
				targetChild.SetTbxTermText(TargetTerm);
				targetChild.SetTbxContext(TargetContext);
				TargetNode.SetTbxLanguage(XmlLanguageManager.Shared[Language2]);
			}
		}

		/// <summary>
		/// Binds SourceNode and TargetNode to the first and second langSet. If a langSet is
		/// missing, one is created with the registry default language (fallback "en" or "ja"), and
		/// Language1 and Language2 are synced from the result. It returns the number of langSets
		/// found before any were created, and both callers ignore it.
		/// </summary>
		private int PrepareSourceAndTarget()
		{
			if (SourceNode != null && SourceNode.ParentNode == null)
			{
				SourceNode = null;
			}
			if (TargetNode != null && TargetNode.ParentNode == null)
			{
				TargetNode = null;
			}

			XmlNodeList langSets = EntryNode.LookupChildren("langSet");
			if (SourceNode == null)
			{
				if (langSets.Count > 0)
				{
					Language1 = langSets[0].GetTbxLanguage().Code;
					SourceNode = langSets[0] as XmlNode;
				}
				else
				{
					SourceNode = EntryNode.AquireChildWithAttribute("langSet", "xml:lang", Registry.Shared.GetString("DefaultLanguages/SourceLanguage", "en"));
					Language1 = SourceNode.GetTbxLanguage().Code;
				}
			}
			if (TargetNode == null)
			{
				if (langSets.Count > 1)
				{
					Language2 = langSets[1].GetTbxLanguage().Code;
					TargetNode = langSets[1] as XmlNode;
				}
				else
				{
					TargetNode = EntryNode.AquireChildWithAttribute("langSet", "xml:lang", Registry.Shared.GetString("DefaultLanguages/TargetLanguage", "ja"));
					Language2 = TargetNode.GetTbxLanguage().Code;
				}
			}

			return langSets.Count;
		}

		private void UncacheNode()
		{
			PrepareSourceAndTarget();

			XmlNode sourceChild = XmlNodeWrapper.AquireChild(SourceNode, "tig");
			SourceContext = sourceChild.GetTbxContext();
			SourceTerm = sourceChild.GetTbxTermText();

			// An entry without context text shows its term as the context, so that
			// RefreshTextBoxes can select it.
			if (string.IsNullOrEmpty(SourceContext))
			{
				SourceContext = SourceTerm;
			}

			XmlNode targetChild = XmlNodeWrapper.AquireChild(TargetNode, "tig");
			TargetContext = targetChild.GetTbxContext();
			TargetTerm = targetChild.GetTbxTermText();

			if (string.IsNullOrEmpty(TargetContext))
			{
				TargetContext = TargetTerm;
			}
			RefreshTextBoxes();
		}

		private void RefreshTextBoxes()
		{
			// The search ignores case. Example: context "The Red car" with term "red" gives index
			// 4 and selects characters 4 to 6. If the term is not found, the caret goes to 0 with
			// no selection.
			int index = SourceContext.IndexOf(SourceTerm, StringComparison.InvariantCultureIgnoreCase);
			mSource.SelectionStart = Math.Max(0, index);
			mSource.SelectionLength = index < 0 ? 0 : SourceTerm.Length;

			index = TargetContext.IndexOf(TargetTerm, StringComparison.InvariantCultureIgnoreCase);
			mTarget.SelectionStart = Math.Max(0, index);
			mTarget.SelectionLength = index < 0 ? 0 : TargetTerm.Length;
		}
	}
}
