/*
 * Runs the new-project wizard as five pages in order, Start, Translation Memory, SelectLanguage,
 * Folder and Finish, all sharing one property bag. The typed properties read and write
 * "attribute_*" keys in that bag, and the constructor makes the same bag the AcceptPropertyBag.
 * Each UI update copies the control values into the root bag and enables OK only when the finish
 * action, sources, action, name and folder are all non-empty. The source and target languages are
 * seeded from the shared registry and written back there when settings are saved.
 */
using System;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoMachineTranslationKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.LingoControlsKit
{
	public class NewProjectWizardDialog : WizardDialog
	{
		#region Registry

		private IUrl mStartupProject;
		public IUrl StartupProject
		{
			get
			{
				return mStartupProject;
			}
			set
			{
				mStartupProject = value;
			}
		}
		#endregion

		public string SourceLanguage
		{
			get
			{
				return PropertyBag.GetString("attribute_SourceLanguage");
			}
			protected set
			{
				PropertyBag["attribute_SourceLanguage"] = value;
			}
		}

		public string TargetLanguage
		{
			get
			{
				return PropertyBag.GetString("attribute_TargetLanguage");
			}
			protected set
			{
				PropertyBag["attribute_TargetLanguage"] = value;
			}
		}

		public string Name
		{
			get
			{
				return PropertyBag.GetString("attribute_Name");
			}
			protected set
			{
				PropertyBag["attribute_Name"] = value;
			}
		}

		public string Folder
		{
			get
			{
				return PropertyBag.GetString("attribute_Folder");
			}
			protected set
			{
				PropertyBag["attribute_Folder"] = value;
			}
		}

		/// <summary>
		/// Stored as a single '|'-joined string; "a.htm|b.docx" gives a two-item UrlList, and the
		/// setter joins the list with '|' again.
		/// </summary>
		public UrlList SourceFiles
		{
			get
			{
				string sourceFiles = PropertyBag.GetString(
					"attribute_SourceFiles");

				UrlList list = new UrlList(sourceFiles, '|');
				return list;
			}

			protected set
			{
				PropertyBag["attribute_SourceFiles"] = value.ToString("|");
			}
		}

		public string OfficeMLFile
		{
			get
			{
				return PropertyBag.GetString("attribute_OfficeMLFile");
			}
			protected set
			{
				PropertyBag["attribute_OfficeMLFile"] = value;
			}
		}

		public bool UseTranslationMemory
		{
			get
			{
				return PropertyBag.GetBoolean("attribute_UseTranslationMemory", false);
			}
			protected set
			{
				PropertyBag["attribute_UseTranslationMemory"] = value;
			}
		}

		public bool UseMT
		{
			get
			{
				return PropertyBag.GetBoolean("attribute_UseMT", false);
			}
			protected set
			{
				PropertyBag["attribute_UseMT"] = value;
			}
		}

		/// <summary>
		/// Returns null when no value is found at the path, because TryGetProperty is given null as
		/// the fallback.
		/// </summary>
		public ITranslationMemoryController TranslationMemory
		{
			get
			{
				return (ITranslationMemoryController)
					PropertyBag.TryGetProperty(
					new PropertyPath("attribute/TranslationMemory"),
					null);
			}

			protected set
			{
				PropertyBag["attribute_TranslationMemory"] = value;
			}
		}


		public IMTController MTController
		{
			get
			{
				return (IMTController)
					PropertyBag.TryGetProperty(
					new PropertyPath("attribute/MT"),
					null);
			}

			protected set
			{
				PropertyBag["attribute_MT"] = value;
			}
		}

		public IUrl FlareTargetFile
		{
			get
			{
				return PropertyBag.GetUrl("attribute_FlareTargetFile", null);
			}
			protected set
			{
				PropertyBag["attribute_FlareTargetFile"] = value;
			}
		}

		public bool ReplaceVariables
		{
			get
			{
				return PropertyBag.GetBoolean(
				 "attribute_ReplaceVariables", false);
			}
			protected set
			{
				PropertyBag["attribute_ReplaceVariables"] = value;
			}
		}

		public NewProjectWizardDialog()
		{
			HelpSystemCSHID = "Start_New_Project_Wizard";

			ShowCheckBox.Visible = false;
			// The page names passed here are the ones that pages use with SetNextPage, so
			// "Translation Memory" must match what the Start page asks for.
			AddPage(new NewProjectStartDialogPage(), "Start");
			AddPage(new CurrentProviderDialog(true), "Translation Memory");
			AddPage(new NewProjectSelectLanguageDialogPage(), "SelectLanguage");
			AddPage(new NewProjectFolderDialogPage(), "Folder");

			AddPage(new NewProjectFinishDialogPage(), "Finish");

			IUrl iconUrl = new Url("resources:Images/LingoWizard.ico");
			WizardIcon = ExternalImageManager.Shared.GetImage(iconUrl);

			WizardHeading = "Start a new Lingo project...";
			WizardSubheading = "";

			Text = "Start New Project Wizard";

			// Set up the starting settings for the property bag...
			PropertyBag = new PropertyBag(DialogPropertyPath.Delimiter);
			// "Create" fills the action key that OnUpdateUI requires before it enables OK.
			PropertyBag["attribute_Action"] = "Create";

			// Default the languages on a only-the-first-time basis
			// so that users can move around between Lingos...
			SourceLanguage = Registry.Shared.GetString(
			 "DefaultLanguages/SourceLanguage", "en");

			TargetLanguage = Registry.Shared.GetString(
			 "DefaultLanguages/TargetLanguage", "ja");

			// Both properties point to the same bag, so anything saved for acceptance is also
			// visible through PropertyBag.
			AcceptPropertyBag = PropertyBag;
		}

		protected override void OnAcceptInput(EventArgs e)
		{
			base.OnAcceptInput(e);
		}

		protected override bool OnControlClicked(Control c)
		{
			if (c == AcceptButton)
			{
				// The controls are saved into the accept bag before the base class processes the
				// accept click.
				SaveToPropertyBag(AcceptPropertyBag);

				OnUpdateUI(null);
			}

			return base.OnControlClicked(c);
		}

		protected override void OnDialogInit(EventArgs e)
		{
			base.OnDialogInit(e);
			// StartupProject must be set before the dialog initialises, or it is never copied into
			// the bag.
			if (StartupProject != null)
			{
				PropertyBag["attribute_SourceProject"] = StartupProject.ToString();
			}
		}

		protected override void OnUpdateUI(Control c)
		{
			base.OnUpdateUI(c);
			// Control values are copied into the root bag only while InSetControl is 0.
			if (InSetControl == 0)
			{
				SaveToPropertyBag(RootDialog.PropertyBag);
			}

			string action
			 = RootDialog.PropertyBag.GetString("attribute_Action");

			string sources =
			 RootDialog.PropertyBag.GetString("attribute_SourceFiles");

			string name =
			 RootDialog.PropertyBag.GetString("attribute_Name");

			string folder =
			 RootDialog.PropertyBag.GetString("attribute_Folder");

			// All five values must be non-empty; for example, an empty folder keeps OK disabled
			// even when files and a name are present.
			bool enable = !String.IsNullOrEmpty(FinishAction)
			 && !String.IsNullOrEmpty(sources) && !String.IsNullOrEmpty(action) &&
			 !String.IsNullOrEmpty(name) &&
			 !String.IsNullOrEmpty(folder);

			EnableOkButton(enable);
		}

		protected override void SaveSettings()
		{
			base.SaveSettings();
			Registry.Shared.Set("DefaultLanguages/SourceLanguage", SourceLanguage);
			Registry.Shared.Set("DefaultLanguages/TargetLanguage", TargetLanguage);
		}
	}
}
