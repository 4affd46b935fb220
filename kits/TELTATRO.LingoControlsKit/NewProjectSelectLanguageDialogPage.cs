using TELTATRO.AlignControlsKit;

namespace TELTATRO.LingoControlsKit
{
	/// <summary>
	/// The new-project wizard page that picks the source and target languages: the align wizard's page, in a project's words.
	/// </summary>
	public class NewProjectSelectLanguageDialogPage : NewAlignProjectSelectLanguageDialogPage
	{
		public NewProjectSelectLanguageDialogPage()
		{
			// These texts are set after the base constructor has built the page, so they replace
			// the align wizard's help topic and wording with the project wording.
			HelpSystemCSHID = "Start_New_Project_Wizard_Select_Languages_Page";
			Name = "NewProjectSelectLanguageDialogPage";
			label1.Text = "Source language:";
			label2.Text = "Target language:";
			Subheading = "Select the source and target languages of the project...";
			SameLanguagesMessage = "Select two different languages for the source and the target.";
		}
	}
}
