/*
 * Dialog that shows one segment's XLIFF in a read-only box view and, on accept, converts the start
 * of the selection into a split offset. OnDialogInit swaps the placeholder text box for the box
 * view and loads SourceText with SourceLanguage and ReferenceUrl, so these must be set before the
 * dialog is shown. SplitPoint is -1 when there is no usable selection.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TELTATRO.AppKit;
using TELTATRO.XmlKit;
using TELTATRO.XmlTextKit;
using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.AlignFileEditorKit
{
	public class SplitSegmentDialog : Dialog
	{
		private IContainer components;

		private Button mOK;

		private Button mCancel;

		private BoxViewHostControl mSourceXml;

		private ITokenizedString mSourceText;

		private TELTATRO.CoreKit.IUrl mReferenceUrl;

		public string SourceLanguage { get; set; }

		public TELTATRO.CoreKit.IUrl ReferenceUrl
		{
			get
			{
				return mReferenceUrl;
			}
			set
			{
				// The stored url has its extension changed to xlf.
				mReferenceUrl = value.ToExtension("xlf");
			}
		}

		private int mSplitPoint;

		public int SplitPoint
		{
			get { return mSplitPoint; }
			private set { mSplitPoint = value; }
		}

		private TextBox mSource;

		private bool IsXliff
		{
			get
			{
				return true;
			}
		}

		public ITokenizedString SourceText
		{
			get { return mSourceText; }
			set { mSourceText = value; }
		}

		public SplitSegmentDialog()
		{
			this.InitializeComponent();

			HelpSystemCSHID = "Split_Segment_Dialog";
		}

		/// <summary>
		/// Starts from the last element of the selection's normalized from path. It then walks the
		/// block's child nodes that come before the node where the selection starts, adding 1 for
		/// each element and the text length for each text or CDATA node. For example, a start of 2
		/// preceded by a 6-character text node and one element gives a SplitPoint of 9.
		/// </summary>
		protected override void OnAcceptInput(EventArgs e)
		{
			base.OnAcceptInput(e);

			// Any missing part of the selection chain gives -1 instead of a null dereference.
			if (mSourceXml.BoxView.BoxSelection == null ||
				((XmlNodeSelection)mSourceXml.BoxView.BoxSelection).PrimaryNormalizedFromPath == null ||
				mSourceXml.BoxView.BoxSelection.PrimaryBlockBox == null ||
				mSourceXml.BoxView.BoxSelection.PrimaryBlockBox.SourceElement == null ||
				mSourceXml.BoxView.BoxSelection.PrimaryBoxRange.FromBox == null ||
				mSourceXml.BoxView.BoxSelection.PrimaryBoxRange.FromBox.SourceNode == null)
			{
				SplitPoint = -1;
				return;
			}

			int nodeIndex = ((XmlNodeSelection)mSourceXml.BoxView.BoxSelection).PrimaryNormalizedFromPath.Last;
			foreach (System.Xml.XmlNode node in mSourceXml.BoxView.BoxSelection.PrimaryBlockBox.SourceElement.ChildNodes)
			{
				if (node == mSourceXml.BoxView.BoxSelection.PrimaryBoxRange.FromBox.SourceNode)
					break;

				if (node is System.Xml.XmlElement)
				{
					nodeIndex++;
				}
				else if (node.NodeType == System.Xml.XmlNodeType.CDATA ||
						    node.NodeType == System.Xml.XmlNodeType.Text)
				{
					nodeIndex += node.InnerText.Length;
				}
			}

			SplitPoint = nodeIndex;
		}

		public override bool OnCommand(CommandContext cc)
		{
			return base.OnCommand(cc);
		}

		protected override bool OnControlClicked(Control c)
		{
			return base.OnControlClicked(c);
		}

		protected override void OnDialogInit(EventArgs e)
		{
			base.OnDialogInit(e);

			// In preview mode the box view is never created.
			if (!PreviewMode)
			{
				string selectedSourceText = mSourceText.XliffString;

				mSourceXml = new BoxViewHostControl();
				mSourceXml.InitAsReadOnly();

				mSourceXml.LayoutSettings.ShowTags = true;
				mSourceXml.LayoutSettings.ShowInnerTagsOnly = true;
				mSourceXml.LayoutSettings.ShowMarkers = true;

				mSourceXml.ViewSettings.ShowBlocks = false;
				mSourceXml.ViewSettings.Selectable = true;

				mSourceXml.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

				// The designer's read-only text box only reserves the layout slot that the box
				// view takes over.
				this.ReplaceControl(mSource, mSourceXml);

				mSourceXml.LoadSegment(selectedSourceText, SourceLanguage, ReferenceUrl);
				mSourceXml.BoxDocument.SourceUrl = ReferenceUrl;
			}
		}
		protected override void OnDialogVisible(EventArgs e)
		{
			base.OnDialogVisible(e);

			if (!PreviewMode)
			{
				// Puts focus into the box view so the user can place the split point right away.
				mSourceXml.SelectPrimary();
			}
		}

		protected override void OnSelectedIndexChanged(Control c)
		{
			base.OnSelectedIndexChanged(c);
		}

		protected override void OnUpdateUI(Control c)
		{
			base.OnUpdateUI(c);
		}
		protected override void OnValidateInput(CancelEventArgs e)
		{
			base.OnValidateInput(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: the OK button labelled "Split" is the accept button, and Cancel returns
		/// DialogResult.Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			this.mOK = new System.Windows.Forms.Button();
			this.mCancel = new System.Windows.Forms.Button();
			this.mSource = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// mOK
			// 
			this.mOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mOK.Location = new System.Drawing.Point(315, 177);
			this.mOK.Name = "mOK";
			this.mOK.Size = new System.Drawing.Size(75, 23);
			this.mOK.TabIndex = 1;
			this.mOK.Text = "Split";
			// 
			// mCancel
			// 
			this.mCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancel.Location = new System.Drawing.Point(397, 177);
			this.mCancel.Name = "mCancel";
			this.mCancel.Size = new System.Drawing.Size(75, 23);
			this.mCancel.TabIndex = 2;
			this.mCancel.Text = "Cancel";
			// 
			// mSource
			// 
			this.mSource.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.mSource.Location = new System.Drawing.Point(12, 12);
			this.mSource.Multiline = true;
			this.mSource.Name = "mSource";
			this.mSource.ReadOnly = true;
			this.mSource.Size = new System.Drawing.Size(460, 159);
			this.mSource.TabIndex = 0;
			// 
			// SplitSegmentDialog
			// 
			this.AcceptButton = this.mOK;
			this.CancelButton = this.mCancel;
			this.ClientSize = new System.Drawing.Size(484, 212);
			this.Controls.Add(this.mSource);
			this.Controls.Add(this.mCancel);
			this.Controls.Add(this.mOK);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(300, 150);
			this.Name = "SplitSegmentDialog";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Split Segment";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
