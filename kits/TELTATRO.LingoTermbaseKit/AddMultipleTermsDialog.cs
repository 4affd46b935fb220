/*
 * Lets the user mark source and translated terms by highlighting text in two embedded XML segment
 * editors, pick both languages and a destination termbase, and turns the result into TBX termEntry
 * XML nodes. OnDialogInit swaps the two placeholder text boxes for editors and loads the initial
 * context text, and OnDialogVisible chooses the termbase. On validation, CacheNode reads the
 * editor text and selections into SourceContext, TargetContext, SourceTerms and TargetTerms. It
 * then either appends new termEntry nodes to EntryNodes or writes tig children into an existing
 * primary entry. Language1 and Language2 keep a cached code in a field and in a language combo
 * box, and the registry keeps them between runs.
 */
#region References

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.ControlsKit;
using TELTATRO.Net3CoreKit;
using TELTATRO.SqlKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XmlKit;
using TELTATRO.XmlTextKit;
using System.Xml.Serialization;
using TELTATRO.LingoMdiEditorApi;

#endregion

namespace TELTATRO.LingoTermbaseKit
{
	public class AddMultipleTermsDialog : Dialog
	{
		// Note that this Url doesn't represent any actual existing hard drive path
		private static readonly Url smReferenceUrl = new Url( "C:\\Dummy.xlf" );

		/// <summary>
		/// Both editors stay null until OnDialogInit creates them, which is why the SourceContext
		/// and TargetContext setters test for null before touching them.
		/// </summary>
		private XmlControlTextEditor mSource;
		private XmlControlTextEditor mTarget;

		protected XmlNode SourceNode { get; set; }
		protected XmlNode TargetNode { get; set; }
		public ITermbaseAdminController TermbaseAdminController { get; set; }

		private StringList mSourceTerms;
		/// <summary>
		/// Created lazily, so callers get an empty list and never null; CacheNode either replaces
		/// it with the editor's selections or refills it with one entry.
		/// </summary>
		public StringList SourceTerms
		{
			get
			{
				if ( mSourceTerms == null )
				{
					mSourceTerms = new StringList();
				}
				return mSourceTerms;
			}
			set { mSourceTerms = value; }
		}
		private StringList mTargetTerms;
		public StringList TargetTerms
		{
			get
			{
				if ( mTargetTerms == null )
				{
					mTargetTerms = new StringList();
				}
				return mTargetTerms;
			}
			set { mTargetTerms = value; }
		}

		public GenericSelection SourceSelection { get; set; }
		public GenericSelection TargetSelection { get; set; }

		private ITokenizedString mSourceContext;
		public ITokenizedString SourceContext
		{
			get { return mSourceContext; }
			// Before the editors exist, only the field is stored, and OnDialogInit loads it later.
			// After that, null clears the editor, and a value equal to the current one returns
			// early without reloading the editor.
			set
			{
				if ( mSource != null )
				{
					if ( value == null )
					{
						mSource.TextControl.LoadSegment( string.Empty );
					}
					else if ( value.Equals( mSourceContext ) )
					{
						return;
					}
					else if ( mSource.TextControl != null )
					{
						mSource.TextControl.LoadSegment( value.XliffString, Language1, smReferenceUrl );
					}
				}
				mSourceContext = value;
			}
		}

		private ITokenizedString mTargetContext;
		public ITokenizedString TargetContext
		{
			get
			{
				// Re-reads the editor whenever it reports any modification, so the returned value
				// follows the user's edits instead of the value last assigned.
				if ( ( mTargetContext == null ) || ( mTarget.Modified != EditActions.None ) )
				{
					String targetContextString = mTarget.TextControl.GetSegment();
					mTargetContext = TokenizedString.Create( targetContextString );
				}
				return mTargetContext;
			}
			set
			{
				// Unlike the source setter, the equality test runs before the editor is touched,
				// so an equal value never reloads the target editor.
				if ( ( mTargetContext != null ) && ( mTargetContext.Equals( value ) ) )
				{
					return;
				}
				if ( mTarget != null )
				{
					string valueString = ( value == null ) ? string.Empty : value.XliffString;
					if ( mTarget.TextControl != null )
					{
						mTarget.TextControl.LoadSegment( valueString, Language2, smReferenceUrl );
					}
				}
				mTargetContext = value;
			}
		}

		public XmlDocument ReferenceDocument { get; set; }

		public ITermbase DestinationTermbase { get; set; }

		private string mSourceLanguage;
		public string Language1
		{
			// The combo box value wins whenever it is set; the field only fills in when GetControl
			// yields no string, and its first read caches the combo value.
			get
			{
				if ( mSourceLanguage == null )
				{
					mSourceLanguage = GetControl( mLanguage1 ) as string;
				}
				return ( GetControl( mLanguage1 ) as string ) ?? mSourceLanguage;
			}
			// Assigning an equal code is a no-op; otherwise the field and the combo box are
			// updated together.
			set
			{
				if ( mSourceLanguage == value )
				{
					return;
				}
				mSourceLanguage = value;
				SetControl( mLanguage1, mSourceLanguage );
			}
		}

		private string mTargetLanguage;
		public string Language2
		{
			get
			{
				if ( mTargetLanguage == null )
				{
					mTargetLanguage = GetControl( mLanguage2 ) as string;
				}
				return ( GetControl( mLanguage2 ) as string ) ?? mTargetLanguage;
			}
			set
			{
				if ( mTargetLanguage == value )
				{
					return;
				}
				mTargetLanguage = value;
				SetControl( mLanguage2, mTargetLanguage );
			}
		}

		public XmlNode PrimaryEntryNode
		{
			get
			{
				if ( EntryNodes.Count == 0 )
				{
					return null;
				}
				return EntryNodes[0];
			}
			// With an empty list, the value is appended as element 0; once an element exists, it
			// is replaced in place, and null is rejected.
			set
			{
				if ( EntryNodes.Count == 0 )
				{
					EntryNodes.Add( value );
				}
				else if ( value == null )
				{
					throw new ArgumentNullException( "value" );
				}
				else
				{
					EntryNodes[0] = value;
				}
			}
		}
		/// <summary>
		/// One node per created concept. CacheNode appends one new termEntry for each source/target
		/// term pair when no primary entry was supplied.
		/// </summary>
		public List<XmlNode> EntryNodes { get; private set; }

		public AddMultipleTermsDialog()
		{
			InitializeComponent();

			HelpSystemCSHID = "Add_Term_to_Termbase_Dialog_Suggestions_Window";

			EntryNodes = new List<XmlNode>();
		}

		#region overrides

		protected override void LoadSettings()
		{
			base.LoadSettings();

			#region populate lists

			// Only termbases whose Location is exactly "Local" are offered as destinations.
			ClearList( mTermbases );
			IEnumerable<DialogItem> items =
				TermbaseAdminController.Termbases.Where( tb => tb.Location == "Local" ).Select( tb =>
					new DialogItem( tb, tb.Name ) );
			AddList( mTermbases, items.ToArray(), false );

			// Registry defaults apply only to a brand-new entry whose language was not preset; an
			// existing entry takes its languages from its langSet nodes instead.
			if ( PrimaryEntryNode == null )
			{
				if ( mSourceLanguage.IsNullOrEmpty() )
				{
					Language1 = Registry.Shared.GetString( "DefaultLanguages/SourceLanguage", "en" );
				}
				if ( mTargetLanguage.IsNullOrEmpty() )
				{
					Language2 = Registry.Shared.GetString( "DefaultLanguages/TargetLanguage", "es" );
				}
			}

			#endregion
		}

		protected override void SaveSettings()
		{
			base.SaveSettings();

			// Writes to the same registry keys that LoadSettings and PrepareSourceAndTarget read,
			// so the last chosen pair becomes the next default.
			Registry.Shared.Set( "DefaultLanguages/SourceLanguage", Language1 );
			Registry.Shared.Set( "DefaultLanguages/TargetLanguage", Language2 );
		}

		protected override void OnAcceptInput( EventArgs e )
		{
			base.OnAcceptInput( e );
		}

		protected override void OnDialogInit( EventArgs e )
		{
			base.OnDialogInit( e );

			// With an existing entry, UncacheNode binds its langSet nodes and languages. The
			// termbase choice is then locked because the entry already has a home.
			if ( PrimaryEntryNode != null )
			{
				UncacheNode();
				mTermbases.Enabled = false;
			}

			#region add text boxes

			// The editors are configured before they are placed and run, in the order
			// InitContextBox, ReplaceControl, Run.
			mSource = new XmlControlTextEditor();
			mTarget = new XmlControlTextEditor();
			InitContextBox( mSource );
			InitContextBox( mTarget );
			ReplaceControl( mSourceDummy, mSource );
			ReplaceControl( mTargetDummy, mTarget );
			mSource.Run();
			mTarget.Run();

			#endregion

			#region add initial terms

			if ( mSourceContext == null )
			{
				// Tests the field, not the property, so a missing list does not create an empty
				// one. The joined list text becomes the context shown, and with no list the editor
				// starts blank.
				if ( mSourceTerms != null )
				{
					mSourceContext = new TokenizedString( mSourceTerms.ToString() );
				}
				else
				{
					mSourceContext = TokenizedString.Empty;
				}
			}
			if ( mTargetContext == null )
			{
				if ( mTargetTerms != null )
				{
					mTargetContext = new TokenizedString( mTargetTerms.ToString() );
				}
				else
				{
					mTargetContext = TokenizedString.Empty;
				}
			}

			#endregion

			#region load default values into source and target text boxes and (possibly) their selections
			
			mSource.TextControl.LoadSegment( mSourceContext.XliffString, Language1, smReferenceUrl );
			if ( SourceSelection != null )
			{
				mSource.TextControl.BoxView.SetGenericSelection( SourceSelection );
			}

			mTarget.TextControl.LoadSegment( mTargetContext.XliffString, Language2, smReferenceUrl );
			if ( TargetSelection != null )
			{
				mTarget.TextControl.BoxView.SetGenericSelection( TargetSelection );
			}

			#endregion

			#region restore selected languages

			// Re-applies the cached codes to the combo boxes after the segments are loaded with
			// them.
			if ( !mSourceLanguage.IsNullOrEmpty() )
			{
				SetControl( mLanguage1, mSourceLanguage );
			}
			if ( !mTargetLanguage.IsNullOrEmpty() )
			{
				SetControl( mLanguage2, mTargetLanguage );
			}

			#endregion
		}

		protected override void OnDialogVisible( EventArgs e )
		{
			if ( !PreviewMode )
			{
				// Destination precedence is a preset DestinationTermbase, then the controller's
				// writable termbase, then the first listed local termbase. With none of these, the
				// combo box is left as is.
				if ( DestinationTermbase == null )
				{
					if ( TermbaseAdminController.WritableTermbase != null )
					{
						DestinationTermbase = TermbaseAdminController.WritableTermbase;
					}
					else if ( mTermbases.Items.Count > 0 )
					{
						DestinationTermbase = ( mTermbases.Items[0] as DialogItem ).Value as ITermbase;
					}
				}
				if ( DestinationTermbase != null )
				{
					SetControl( mTermbases, DestinationTermbase );
				}
			}

			base.OnDialogVisible( e );

			// RefreshTextBoxes has an empty body, so this call has no effect.
			RefreshTextBoxes();
		}

		protected override void OnSelectedIndexChanged( Control c )
		{
			if ( c == mTermbases )
			{
				// A language change only retags the editor document. The term text is left alone,
				// and Language1 or Language2 sees the new combo value through their getters.
				DestinationTermbase = GetControl( mTermbases ) as ITermbase;
			}
			else if ( c == mLanguage1 )
			{
				mSource.TextControl.BoxDocument.Language = GetControlString( mLanguage1 );
			}
			else if ( c == mLanguage2 )
			{
				mTarget.TextControl.BoxDocument.Language = GetControlString( mLanguage2 );
			}
			else
			{
				base.OnSelectedIndexChanged( c );
			}
		}

		protected override void OnValidateInput( CancelEventArgs e )
		{
			// CacheNode runs first so the term lists reflect the current highlights. It also
			// builds or updates the XML before any length check can cancel.
			CacheNode();

			if ( SourceTerms.Count > 0 )
			{
				// Stops at the first term that is too long, reports only that one, and keeps the
				// dialog open.
				foreach ( string s in SourceTerms )
				{
					if ( !CheckLength( s, "source" ) )
					{
						e.Cancel = true;
						return;
					}
				}
			}
			if ( TargetTerms.Count > 0 )
			{
				foreach ( string s in TargetTerms )
				{
					if ( !CheckLength( s, "target" ) )
					{
						e.Cancel = true;
						return;
					}
				}
			}
			base.OnValidateInput( e );
		}

		/// <summary>
		/// Limit is 100 characters inclusive. A 120-character target term reports "The following
		/// target term is 120 characters long:", then the term itself, then the limit sentence.
		/// </summary>
		private bool CheckLength( string s, string type )
		{
			if ( s.Length > 100 )
			{
				var line1 = String.Format( "The following {0} term is {1} characters long:", type, s.Length );
				var line2 = "Terms cannot be longer than 100 characters in length.";
				UA.ReportException( String.Format( "{0}\n{1}\n\n{2}", line1, s, line2 ) );
				return false;
			}
			return true;
		}

		protected override void OnUpdateUI( Control c )
		{
			string sourceText = GetControlString( mSource );
			string targetText = GetControlString( mTarget );
			// OK is enabled only when both editors hold non-null text with something other than
			// whitespace.
			EnableOkButton( ( sourceText != null ) && ( targetText != null ) &&
				!string.IsNullOrEmpty( sourceText.Trim() ) && !string.IsNullOrEmpty( targetText.Trim() ) );
			base.OnUpdateUI( c );
		}

		protected override bool OnControlClicked( Control c )
		{
			// The designer creates this button hidden and disabled, so the branch only runs if
			// something else enables it.
			if ( c == mAdvanced )
			{
				CacheNode();

				#region preparations

				// Snapshot of the entry's inner XML, so a cancelled concept edit can be rolled
				// back.
				var originalConceptEntry = ( PrimaryEntryNode == null ) ? string.Empty : PrimaryEntryNode.InnerXml;
				var detail = new EditTermbaseConceptDialog();
				detail.Termbase = DestinationTermbase;
				detail.Root = PrimaryEntryNode;
				detail.ReferenceDocument = ReferenceDocument;

				#endregion

				DialogResult dr = detail.Run( this );

				#region editor finished -> tear-down and change dialog result

				detail.Dispose();
				if ( dr == DialogResult.Cancel )
				{
					if ( PrimaryEntryNode != null )
					{
						PrimaryEntryNode.InnerXml = originalConceptEntry;
					}
					// Cancelling the concept editor restores the entry and keeps this dialog open.
					// Any other result closes it with OK.
					DialogResult = DialogResult.None;
					return true;
				}

				UncacheNode();
				DialogResult = DialogResult.OK;

				#endregion
				return true;
			}

			return base.OnControlClicked( c );
		}

		#endregion

		private void CacheNode()
		{
			StringList sourceSelectedTexts = mSource.CurrentView.GetMultipleSelectedText();
			StringList targetSelectedTexts = mTarget.CurrentView.GetMultipleSelectedText();
			String sourceText = mSource.TextControl.GetSegment();
			String targetText = mTarget.TextControl.GetSegment();

			#region check if text boxes have values, and create all necessary strings from them

			// Empty editor text leaves the previous context in place rather than clearing it.
			if ( !string.IsNullOrEmpty( sourceText ) )
			{
				SourceContext = TokenizedString.Create( sourceText.Trim() );
			}
			if ( !string.IsNullOrEmpty( targetText ) )
			{
				TargetContext = TokenizedString.Create( targetText.Trim() );
			}

			#endregion

			#region make sure source and target term lists are never empty

			// With no highlights, the whole trimmed context becomes the single term, so neither
			// list is empty afterwards.
			if ( ( sourceSelectedTexts != null ) && ( sourceSelectedTexts.Count > 0 ) )
			{
				SourceTerms = sourceSelectedTexts;
			}
			else
			{
				SourceTerms.Clear();
				SourceTerms.Add( SourceContext.DisplayString );
			}
			if ( ( targetSelectedTexts != null ) && ( targetSelectedTexts.Count > 0 ) )
			{
				TargetTerms = targetSelectedTexts;
			}
			else
			{
				TargetTerms.Clear();
				TargetTerms.Add( TargetContext.DisplayString );
			}

			#endregion

			#region if empty termEntry, create new one from content in terms lists and text boxes; otherwise, update node

			// Terms pair by index and the shorter list sets the count. For example, three source
			// highlights and two target highlights produce two termEntry nodes, and the third
			// source term is dropped.
			if ( PrimaryEntryNode == null )
			{
				// Escaped once here and reused as the context description in every langSet built
				// below.
				var contextSource = XmlNodeCreator.ToXmlText( SourceContext.DisplayString );
				var contextTarget = XmlNodeCreator.ToXmlText( TargetContext.DisplayString );

				for ( int i = 0; ( i < SourceTerms.Count ) && ( i < TargetTerms.Count ); i++ )
				{
					var term = XmlNodeCreator.ToXmlText( SourceTerms[i] );
					var translated = XmlNodeCreator.ToXmlText( TargetTerms[i] );

					XmlNodeCreator creator = XmlNodeCreator.SafeCreate( "termEntry" );
					// The IDs come from static counters shared with the concept and language-set
					// dialogs. Each entry takes one neweid number and two newtid numbers, so IDs
					// stay distinct across every dialog that uses these counters.
					creator.SetAttribute( "id", string.Format( "neweid{0}", ++EditTermbaseConceptDialog.NewConceptsAdded ) );
					creator.AppendInnerXml(
						string.Format(
							"<langSet xml:lang=\"{0}\"><tig id=\"newtid{1}\"><term>{2}</term><descrip type=\"context\">{3}</descrip></tig></langSet>",
							Language1, ++EditLanguageSetDialog.NewTermsAdded, term, contextSource ) );
					creator.AppendInnerXml(
						string.Format(
							"<langSet xml:lang=\"{0}\"><tig id=\"newtid{1}\"><term>{2}</term><descrip type=\"context\">{3}</descrip></tig></langSet>",
							Language2, ++EditLanguageSetDialog.NewTermsAdded, translated, contextTarget ) );

					EntryNodes.Add( creator.Node );
				}
			}
			else
			{
				// Existing entry: the language tags are rewritten first, then highlights become
				// tig children. The first highlight reuses the acquired tig and each further
				// highlight adds a new one, all with the same context.
				PrepareSourceAndTarget();
				SourceNode.SetTbxLanguage( XmlLanguageManager.Shared[Language1] );
				TargetNode.SetTbxLanguage( XmlLanguageManager.Shared[Language2] );

				if ( sourceSelectedTexts.Count > 0 )
				{
					XmlNode tigNode = SourceNode.AquireChild( "tig" );
					tigNode.SetTbxTermText( sourceSelectedTexts[0] );
					tigNode.SetTbxContext( SourceContext.DisplayString );
					for ( int i = 1; i < sourceSelectedTexts.Count; i++ )
					{
						string s = sourceSelectedTexts[i];
						tigNode = SourceNode.AddChild( "tig" );
						tigNode.SetTbxTermText( s );
						tigNode.SetTbxContext( SourceContext.DisplayString );
					}
				}
				if ( targetSelectedTexts.Count > 0 )
				{
					XmlNode tigNode = TargetNode.AquireChild( "tig" );
					tigNode.SetTbxTermText( targetSelectedTexts[0] );
					tigNode.SetTbxContext( TargetContext.DisplayString );
					for ( int i = 1; i < targetSelectedTexts.Count; i++ )
					{
						string s = targetSelectedTexts[i];
						tigNode = TargetNode.AddChild( "tig" );
						tigNode.SetTbxTermText( s );
						tigNode.SetTbxContext( TargetContext.DisplayString );
					}
				}
			}

			#endregion
		}

		/// <summary>
		/// Binds SourceNode and TargetNode only on the first call. The first langSet is taken as
		/// the source and the second as the target, and the language properties are updated from
		/// them.
		/// </summary>
		private int PrepareSourceAndTarget()
		{
			XmlNodeList langSetNodes = PrimaryEntryNode.LookupChildren( "langSet" );

			if ( SourceNode == null )
			{
				if ( langSetNodes.Count > 0 )
				{
					Language1 = langSetNodes[0].GetTbxLanguage().Code;
					SourceNode = langSetNodes[0];
				}
				else
				{
					// With no langSet present, one is acquired using the registry's default source
					// language, and Language1 is read back from the node.
					SourceNode = PrimaryEntryNode.AquireChildWithAttribute( "langSet", "xml:lang",
						Registry.Shared.GetString( "DefaultLanguages/SourceLanguage", "en" ) );
					Language1 = SourceNode.GetTbxLanguage().Code;
				}
			}

			if ( TargetNode == null )
			{
				// Needs at least two langSet nodes; otherwise a target langSet is acquired using
				// the registry's default target language.
				if ( langSetNodes.Count > 1 )
				{
					Language2 = langSetNodes[1].GetTbxLanguage().Code;
					TargetNode = langSetNodes[1];
				}
				else
				{
					TargetNode = PrimaryEntryNode.AquireChildWithAttribute( "langSet", "xml:lang",
						Registry.Shared.GetString( "DefaultLanguages/TargetLanguage", "ja" ) );
					Language2 = TargetNode.GetTbxLanguage().Code;
				}
			}
			// Both callers in this class discard the returned count.
			return langSetNodes.Count;
		}

		private void UncacheNode()
		{
			// Pulls the languages out of the primary entry into the combo boxes via the Language1
			// and Language2 setters.
			PrepareSourceAndTarget();
			RefreshTextBoxes();
		}

		private void RefreshTextBoxes() { }

		/// <summary>
		/// Sets up a selectable single-segment editor without toolbars, saving, auto-reload, tags,
		/// markers, blocks or IntelliSense, filling its host area.
		/// </summary>
		private void InitContextBox( XmlControlTextEditor ed )
		{
			ed.CanUseToolStrips = false;
			ed.Init( null, null, true );
			ed.CanSave = false;
			ed.CanAutoReload = false;
			ed.TextControl.InitAsTextEditSegmentOnly();
			ed.TextControl.LayoutSettings.ShowTags = false;
			ed.TextControl.LayoutSettings.ShowInnerTagsOnly = false;
			ed.TextControl.LayoutSettings.ShowMarkers = false;
			ed.TextControl.ViewSettings.ShowBlocks = false;
			ed.TextControl.ViewSettings.Selectable = true;
			ed.TextControl.ViewSettings.EnableIntelliSense = false;
			ed.Dock = DockStyle.Fill;
		}

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button mOK;
		private System.Windows.Forms.Button mCancel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox mTermbases;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button mAdvanced;
		private TELTATRO.ControlsKit.LanguageComboBox mLanguage1;
		private System.Windows.Forms.TextBox mSourceDummy;
		private System.Windows.Forms.Label label3;
		private TELTATRO.ControlsKit.LanguageComboBox mLanguage2;
		private System.Windows.Forms.TextBox mTargetDummy;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// mSourceDummy and mTargetDummy only reserve disabled layout slots with anchors;
		/// OnDialogInit hands their places to the editors.
		/// </summary>
		private void InitializeComponent()
		{
			this.mOK = new System.Windows.Forms.Button();
			this.mCancel = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.mTermbases = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.mAdvanced = new System.Windows.Forms.Button();
			this.mLanguage1 = new TELTATRO.ControlsKit.LanguageComboBox();
			this.mSourceDummy = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.mLanguage2 = new TELTATRO.ControlsKit.LanguageComboBox();
			this.mTargetDummy = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// mOK
			// 
			this.mOK.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.mOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.mOK.Location = new System.Drawing.Point( 337, 417 );
			this.mOK.Name = "mOK";
			this.mOK.Size = new System.Drawing.Size( 75, 23 );
			this.mOK.TabIndex = 9;
			this.mOK.Text = "OK";
			// 
			// mCancel
			// 
			this.mCancel.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancel.Location = new System.Drawing.Point( 418, 417 );
			this.mCancel.Name = "mCancel";
			this.mCancel.Size = new System.Drawing.Size( 75, 23 );
			this.mCancel.TabIndex = 10;
			this.mCancel.Text = "Cancel";
			// 
			// label2
			// 
			this.label2.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point( 12, 358 );
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size( 106, 13 );
			this.label2.TabIndex = 6;
			this.label2.Text = "Termbase to write to:";
			// 
			// mTermbases
			// 
			this.mTermbases.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.mTermbases.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mTermbases.FormattingEnabled = true;
			this.mTermbases.Location = new System.Drawing.Point( 12, 374 );
			this.mTermbases.Name = "mTermbases";
			this.mTermbases.Size = new System.Drawing.Size( 481, 21 );
			this.mTermbases.TabIndex = 7;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point( 12, 15 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 285, 13 );
			this.label1.TabIndex = 0;
			this.label1.Text = "Highlight source term in context (hold ctrl for multiple terms):";
			// 
			// mAdvanced
			// 
			this.mAdvanced.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.mAdvanced.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mAdvanced.Enabled = false;
			this.mAdvanced.Location = new System.Drawing.Point( 12, 417 );
			this.mAdvanced.Name = "mAdvanced";
			this.mAdvanced.Size = new System.Drawing.Size( 75, 23 );
			this.mAdvanced.TabIndex = 8;
			this.mAdvanced.Text = "Advanced...";
			this.mAdvanced.Visible = false;
			// 
			// mLanguage1
			// 
			this.mLanguage1.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.mLanguage1.DisplayMember = "Label";
			this.mLanguage1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mLanguage1.FormattingEnabled = true;
			this.mLanguage1.Location = new System.Drawing.Point( 337, 12 );
			this.mLanguage1.Name = "mLanguage1";
			this.mLanguage1.Size = new System.Drawing.Size( 156, 21 );
			this.mLanguage1.TabIndex = 1;
			this.mLanguage1.ValueMember = "Value";
			// 
			// mSourceDummy
			// 
			this.mSourceDummy.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.mSourceDummy.BackColor = System.Drawing.SystemColors.Control;
			this.mSourceDummy.Enabled = false;
			this.mSourceDummy.Location = new System.Drawing.Point( 12, 41 );
			this.mSourceDummy.Multiline = true;
			this.mSourceDummy.Name = "mSourceDummy";
			this.mSourceDummy.Size = new System.Drawing.Size( 481, 132 );
			this.mSourceDummy.TabIndex = 2;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point( 12, 187 );
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size( 299, 13 );
			this.label3.TabIndex = 3;
			this.label3.Text = "Highlight translated term in context (hold ctrl for multiple terms):";
			// 
			// mLanguage2
			// 
			this.mLanguage2.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.mLanguage2.DisplayMember = "Label";
			this.mLanguage2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mLanguage2.FormattingEnabled = true;
			this.mLanguage2.Location = new System.Drawing.Point( 337, 184 );
			this.mLanguage2.Name = "mLanguage2";
			this.mLanguage2.Size = new System.Drawing.Size( 156, 21 );
			this.mLanguage2.TabIndex = 4;
			this.mLanguage2.ValueMember = "Value";
			// 
			// mTargetDummy
			// 
			this.mTargetDummy.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom ) | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.mTargetDummy.BackColor = System.Drawing.SystemColors.Control;
			this.mTargetDummy.Enabled = false;
			this.mTargetDummy.Location = new System.Drawing.Point( 12, 211 );
			this.mTargetDummy.Multiline = true;
			this.mTargetDummy.Name = "mTargetDummy";
			this.mTargetDummy.Size = new System.Drawing.Size( 481, 132 );
			this.mTargetDummy.TabIndex = 5;
			// 
			// AddMultipleTermsDialog
			// 
			this.AcceptButton = this.mOK;
			this.CancelButton = this.mCancel;
			this.ClientSize = new System.Drawing.Size( 505, 452 );
			this.Controls.Add( this.mTargetDummy );
			this.Controls.Add( this.mLanguage2 );
			this.Controls.Add( this.label3 );
			this.Controls.Add( this.mSourceDummy );
			this.Controls.Add( this.mLanguage1 );
			this.Controls.Add( this.mAdvanced );
			this.Controls.Add( this.label1 );
			this.Controls.Add( this.mTermbases );
			this.Controls.Add( this.label2 );
			this.Controls.Add( this.mCancel );
			this.Controls.Add( this.mOK );
			this.MaximumSize = new System.Drawing.Size( 5000, 5000 );
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size( 521, 488 );
			this.Name = "AddMultipleTermsDialog";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Add to Termbase";
			this.ResumeLayout( false );
			this.PerformLayout();

		}
		#endregion
	}
}
