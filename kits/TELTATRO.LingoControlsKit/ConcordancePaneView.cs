/*
 * Hosts a WPF concordance search element inside a Windows Forms pane through an ElementHost that
 * fills the pane. Lookups, controller updates and focus requests are passed straight to that
 * hosted element. The pane adds one behaviour of its own: it undoes any resize that lands exactly
 * on its 400-pixel minimum height.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

using TELTATRO.AppKit;

using TELTATRO.TextUtilitiesKit;

using TELTATRO.LingoProjectKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.LingoMachineTranslationKit;

namespace TELTATRO.LingoControlsKit
{
	public class

	ConcordancePaneView: PaneView, IUIUpdateConsumer
	{
		ElementHost mElementHost;
		/// <summary>
		/// The hosted search element, created once in the constructor; every forwarding method
		/// below calls into it.
		/// </summary>
		ConcordanceSearch mConcordance;

		/// <summary>
		/// Last height seen by the SizeChanged handler, used to undo a resize to exactly 400.
		/// </summary>
		int mPrevHeight;

		public ConcordanceSearch

		Concordance
		{
			get { return mConcordance; }
		}

		public

		ConcordancePaneView(ITranslationMemoryController controller,
				IMTController mtController):
				base()
		{
			MinimumSize = new Size(250, 400);

			HelpSystemCSHID = "Concordance_Search_Window_Pane";

			mConcordance = new ConcordanceSearch(controller, mtController);
			mElementHost = new ElementHost();
			mElementHost.Dock = DockStyle.Fill;
			mElementHost.Child = mConcordance;

			Controls.Add(mElementHost);
			SizeChanged += new EventHandler(ConcordancePaneView_SizeChanged);
			mPrevHeight = Height;
		}

		void

		ConcordancePaneView_SizeChanged(object sender, EventArgs e)
		{
			// A resize that lands on exactly 400 is reverted. For example, a change from 520 to
			// 400 sets Height back to 520, which raises SizeChanged again and records 520.
			if (Height == 400) Height = mPrevHeight;
			mPrevHeight = Height;
		}

		public void

		LookupHighlighted(string highlighted, bool searchSource)
		{
			mConcordance.LookupHighlighted(highlighted, searchSource);
		}

		public void

		UpdateControllers(ITranslationMemoryController controller, IMTController mtController)
		{
			mConcordance.UpdateControllers(controller, mtController);
		}

		public override void

		UpdateUI()
		{
			base.UpdateUI();
		}

		public void

		InitiateUpdate()
		{
		}

		public override void

		SelectPrimary()
		{
			mConcordance.SelectPrimary();
		}
	}
}
