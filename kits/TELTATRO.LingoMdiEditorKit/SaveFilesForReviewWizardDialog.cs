/*
 * A two-page wizard for saving files for review: a file selection page and a generation page. Next
 * and Back are hidden, so the accept button jumps straight to generation. GenerateOutputDialogPage
 * reads the type and the files from FilesPage when it is activated.
 */
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoProjectKit;

namespace TELTATRO.LingoMdiEditorKit
{
  public class SaveFilesForReviewWizardDialog : WizardDialog
  {
    public SelectOutputFilesDialogPage FilesPage { get; set; }
    public UrlList ProjectFiles { get; set; }

    public SaveFilesForReviewWizardDialog(LingoProject project)
    {
      HelpSystemCSHID = "Save_for_Review_Dialog";

      ShowCheckBox.Visible = false;
      NextButton.Visible = false;
      BackButton.Visible = false;

      // Written to the shared registry each time the dialog is constructed.
      Registry.Shared.Set("Office/DontUseWord", true);
      

      FilesPage = new SelectOutputFilesDialogPage(project);
      AddPage(FilesPage, "SelectOutputFiles");
      AddPage(new GenerateOutputDialogPage(project), "Generate");

      WizardHeading = "Save files for review...";
      WizardSubheading = "";

      FinishAction = "Generate";

      Text = "Save for Review";

      PropertyBag = new PropertyBag(DialogPropertyPath.Delimiter);
      AcceptPropertyBag = PropertyBag;
    }

    protected override bool OnControlClicked(Control c)
    {
      // The first accept while FinishAction is set switches to the Generate page. Clearing
      // FinishAction sends any later click to the base handler, and the button then acts as
      // Cancel.
      if (c == AcceptButton && FinishAction != null)
      {
        ClearPageHistory();

        if (SelectPage("Generate"))
        {
          FinishAction = null;
          MakeCancelButtonCancelButton();
          SetNextPage(null); // Recalculate valid state
        }

        return true;
      }
      // Cancel clicked
      return base.OnControlClicked(c);
    }
  }
}
