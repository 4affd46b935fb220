/*
 * Hosts the alignment wizard's five pages and holds the state they share: the translation memory
 * controller and optional preset source and target URLs. One property bag collects the page values
 * and also serves as the accept bag. OnUpdateUI saves all page values into it on every UI update
 * and enables OK only when every required entry is non-empty. Clicking OK saves the values and
 * switches to the Generate page, and Finish stays disabled while that page is creating the
 * project.
 */
using System;
using System.Text;
using System.Diagnostics;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;


namespace TELTATRO.AlignControlsKit
{
	public class NewAlignProjectWizardDialog : WizardDialog
	{
		/// <summary>
		/// Preset values that OnDialogInit copies into the property bag; set them before the dialog
		/// is initialised.
		/// </summary>
		IUrl mSourceProject;
		IUrl mTargetProject;
        /// <summary>
        /// Assigned and replaced by the Start page; this class only stores it.
        /// </summary>
        ITranslationMemoryController mTranslationMemoryController;

        public ITranslationMemoryController TranslationMemory
        {
            [DebuggerStepThrough]
            get { return mTranslationMemoryController; }
            [DebuggerStepThrough]
            set { mTranslationMemoryController = value; }
        }

		public IUrl SourceProject
		{
			[DebuggerStepThrough]
			get { return mSourceProject; }
			[DebuggerStepThrough]
			set { mSourceProject = value; }
		}

		public IUrl TargetProject
		{
			[DebuggerStepThrough]
			get { return mTargetProject; }
			[DebuggerStepThrough]
			set { mTargetProject = value; }
		}

		/// <summary>
		/// Kept so OnUpdateUI can ask whether project creation is in progress.
		/// </summary>
		NewAlignProjectGenerateDialogPage _NewAlignProjectGenerateDialogPage;

		public NewAlignProjectWizardDialog()
		{
			HelpSystemCSHID = "Start_Alignment_Wizard";

			ShowCheckBox.Visible = false;

            AddPage(new NewAlignProjectStartDialogPage(), "Start");
			AddPage(new NewAlignProjectSelectLanguageDialogPage(), "SelectLanguage");
			AddPage(new NewAlignProjectFolderDialogPage(), "Folder");
			AddPage(new NewAlignProjectFinishDialogPage(), "Finish");
			_NewAlignProjectGenerateDialogPage = new NewAlignProjectGenerateDialogPage();
			AddPage(_NewAlignProjectGenerateDialogPage, "Generate");

			IUrl iUrl = new Url("resources:Images/AlignWizard.ico");
			WizardIcon = ExternalImageManager.Shared.GetImage(iUrl);
			WizardHeading = "Start an alignment project...";
			WizardSubheading = "";

			Text = "Start Alignment Wizard";

			// The bag starts with attribute_Action set to "Create", and the accept bag is the same
			// object, so values saved to either end up in one place.
			PropertyBag = new PropertyBag(DialogPropertyPath.Delimiter);

			PropertyBag["attribute_Action"] = "Create";

			AcceptPropertyBag = PropertyBag;
		}

		protected override void OnAcceptInput(EventArgs e)
		{
			base.OnAcceptInput (e);
		}

		/// <summary>
		/// OK does not close the dialog; it saves the values, moves to the Generate page and
		/// re-evaluates the buttons.
		/// </summary>
		protected override bool OnControlClicked(System.Windows.Forms.Control c)
		{
			if (c == AcceptButton)
			{
				SaveToPropertyBag (AcceptPropertyBag);
				SelectPage("Generate");
				OnUpdateUI(null);
				return true;
			}

			return base.OnControlClicked (c);
		}

		/// <summary>
		/// Runs after base initialisation so the presets go into the bag; when a preset is null,
		/// the bag entry is left as it was.
		/// </summary>
		protected override void OnDialogInit(EventArgs e)
		{
			base.OnDialogInit(e);
			if (SourceProject != null)
				PropertyBag["attribute_SourceFiles"] = SourceProject.ToString();

			if (TargetProject != null)
				PropertyBag["attribute_TargetProject"] = TargetProject.ToString();
		}

		protected override void OnUpdateUI(System.Windows.Forms.Control c)
		{
            base.OnUpdateUI(c);

            // Unconditionally save the changes, since we don't know which page we
            //   are actually on.
            SaveToPropertyBag(RootDialog.PropertyBag);

            if (!_NewAlignProjectGenerateDialogPage.IsInProgressOfCreation)
			{
                string action = RootDialog.PropertyBag.GetString("attribute_Action"); // Create or Open
                string project = RootDialog.PropertyBag.GetString("attribute_SourceFiles");
                string targetFolder = RootDialog.PropertyBag.GetString("attribute_TargetProject");
                string name = RootDialog.PropertyBag.GetString("attribute_Name");
                string folder = RootDialog.PropertyBag.GetString("attribute_Folder");

				// All six values must be non-empty; for example, a blank attribute_Name keeps OK
				// disabled even when both paths are filled.
				bool b =(!string.IsNullOrEmpty(FinishAction)
					&& !string.IsNullOrEmpty(project)
					&& !string.IsNullOrEmpty(targetFolder)
					&& !string.IsNullOrEmpty(action)
					&& !string.IsNullOrEmpty(name)
					&& !string.IsNullOrEmpty(folder));

				EnableOkButton(b);
			}
			else
			    FinishButton.Enabled = false;
		}
	}
}
