using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>
	/// A dialog that leads through named pages (each a <see cref="Dialog"/>) with Back, Next and Finish buttons.
	/// A page sets the page that follows it with <see cref="SetNextPage"/> when it is activated; Next validates the page first.
	/// The Finish button (the AcceptButton, labelled with <see cref="FinishAction"/>) accepts the wizard.
	/// </summary>
	public class WizardDialog : Dialog {
		readonly Dictionary<string, Dialog> mPagesByName = new Dictionary<string, Dialog>();
		readonly List<string> mPageOrder = new List<string>();
		readonly Stack<Dialog> mHistory = new Stack<Dialog>();
		readonly Panel mPageHost = new Panel { Dock = DockStyle.Fill };
		readonly Label mHeading = new Label { AutoSize = true, Location = new Point(12, 10), Font = new Font(SystemFonts.DialogFont, FontStyle.Bold) };
		readonly Label mSubheading = new Label { AutoSize = true, Location = new Point(24, 34) };
		readonly PictureBox mIcon = new PictureBox { Dock = DockStyle.Right, Width = 64, SizeMode = PictureBoxSizeMode.CenterImage };
		readonly CheckBox mShowCheckBox = new CheckBox { Text = "Show this wizard at startup", AutoSize = true, Location = new Point(12, 12) };
		readonly Button mBack = new Button { Text = "< Back", Anchor = AnchorStyles.Top | AnchorStyles.Right };
		readonly Button mNext = new Button { Text = "Next >", Anchor = AnchorStyles.Top | AnchorStyles.Right };
		readonly Button mFinish = new Button { Text = "Finish", Anchor = AnchorStyles.Top | AnchorStyles.Right };
		readonly Button mCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right };
		const int HeaderHeight = 60;
		const int FooterHeight = 44;
		Dialog mCurrentPage;
		string mNextPage;
		string mFinishAction;

		/// <summary>An empty wizard; subclasses add the pages.</summary>
		public WizardDialog() {
			ClientSize = new Size(500, HeaderHeight + 2 + FooterHeight + 250);
			Panel header = new Panel { Dock = DockStyle.Top, Height = HeaderHeight, BackColor = Color.White };
			Panel footer = new Panel { Dock = DockStyle.Bottom, Height = FooterHeight };
			Controls.Add(mPageHost);
			Controls.Add(new Label { Dock = DockStyle.Top, Height = 2, BorderStyle = BorderStyle.Fixed3D });
			Controls.Add(header);
			Controls.Add(footer);
			header.Controls.Add(mIcon);
			header.Controls.Add(mHeading);
			header.Controls.Add(mSubheading);
			footer.Controls.Add(mShowCheckBox);
			int x = footer.Width;
			foreach (Button b in new[] { mCancel, mFinish, mNext, mBack }) {
				x -= b == mFinish || b == mBack ? 87 : 93;
				b.Location = new Point(x, 10);
				footer.Controls.Add(b);
			}
			AcceptButton = mFinish;
			CancelButton = mCancel;
			mBack.Enabled = mNext.Enabled = mFinish.Enabled = false;
			MinimizeBox = false;
			MaximizeBox = false;
		}

		#region Properties

		/// <summary>The image at the right of the heading.</summary>
		public Image WizardIcon {
			get { return mIcon.Image; }
			set { mIcon.Image = value; }
		}

		/// <summary>The heading above the pages.</summary>
		public string WizardHeading {
			get { return mHeading.Text; }
			set { mHeading.Text = value; }
		}

		/// <summary>The line below the heading, set by the pages.</summary>
		public string WizardSubheading {
			get { return mSubheading.Text; }
			set { mSubheading.Text = value; }
		}

		/// <summary>The label of the Finish button ("Create", ...); null disables it.</summary>
		public string FinishAction {
			get { return mFinishAction; }
			set {
				mFinishAction = value;
				mFinish.Text = value ?? "Finish";
				mFinish.Enabled = value != null;
			}
		}

		/// <summary>Whether the page being left is validated because the user goes back.</summary>
		public bool IsGoingBack { get; private set; }

		/// <summary>The check box at the left of the buttons.</summary>
		public CheckBox ShowCheckBox {
			get { return mShowCheckBox; }
		}

		/// <summary>The Back button.</summary>
		public Button BackButton {
			get { return mBack; }
		}

		/// <summary>The Next button.</summary>
		public Button NextButton {
			get { return mNext; }
		}

		/// <summary>The Finish button (the AcceptButton).</summary>
		public Button FinishButton {
			get { return mFinish; }
		}

		#endregion
		#region Pages

		/// <summary>Adds page under name; the first page added is shown first.</summary>
		public void AddPage(Dialog page, string name) {
			Size size = page.ClientSize;
			AttachPage(page);
			mPagesByName[name] = page;
			mPageOrder.Add(name);
			page.Visible = false;
			mPageHost.Controls.Add(page);
			ClientSize = new Size(Math.Max(ClientSize.Width, size.Width), Math.Max(ClientSize.Height, HeaderHeight + 2 + FooterHeight + size.Height));
		}

		/// <summary>Sets the page Next goes to; null when the current page is the last.</summary>
		public void SetNextPage(string name) {
			mNextPage = name;
			mNext.Enabled = name != null;
			mBack.Enabled = mHistory.Count > 0;
		}

		/// <summary>Goes to the page named name, after validating the current page; false when it did not.</summary>
		public bool SelectPage(string name) {
			Dialog page;
			if (!mPagesByName.TryGetValue(name, out page))
				return false;
			if (mCurrentPage != null && mCurrentPage != page) {
				CancelEventArgs ce = new CancelEventArgs();
				mCurrentPage.ValidateAsPage(ce);
				if (ce.Cancel)
					return false;
				mHistory.Push(mCurrentPage);
			}
			ShowPage(page);
			return true;
		}

		/// <summary>Forgets the pages visited, so Back has nowhere to go.</summary>
		public void ClearPageHistory() {
			mHistory.Clear();
			mBack.Enabled = false;
		}

		internal override IEnumerable<Dialog> ValidatedPages {
			get { return mCurrentPage == null ? Enumerable.Empty<Dialog>() : new[] { mCurrentPage }; }
		}

		internal override void AfterInit() {
			if (mPageOrder.Count > 0)
				ShowPage(mPagesByName[mPageOrder[0]]);
		}

		void ShowPage(Dialog page) {
			if (mCurrentPage != null && mCurrentPage != page)
				mCurrentPage.Visible = false;
			mCurrentPage = page;
			SetNextPage(null);
			page.ActivateAsPage();
			UpdateUITree(null);
		}

		void GoBack() {
			if (mHistory.Count == 0)
				return;
			IsGoingBack = true;
			try {
				CancelEventArgs ce = new CancelEventArgs();
				mCurrentPage.ValidateAsPage(ce);
				if (!ce.Cancel)
					ShowPage(mHistory.Pop());
			} finally {
				IsGoingBack = false;
			}
		}

		#endregion

		/// <summary>Handles Back and Next.</summary>
		protected override bool OnControlClicked(Control c) {
			if (c == mNext) {
				if (mNextPage != null)
					SelectPage(mNextPage);
				return true;
			}
			if (c == mBack) {
				GoBack();
				return true;
			}
			return base.OnControlClicked(c);
		}

		/// <summary>Enables Back and Next as the pages allow.</summary>
		protected override void OnUpdateUI(Control c) {
			mBack.Enabled = mHistory.Count > 0;
			mNext.Enabled = mNextPage != null;
			base.OnUpdateUI(c);
		}
	}
}
