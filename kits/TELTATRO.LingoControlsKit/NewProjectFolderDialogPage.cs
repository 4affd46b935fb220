/*
 * Folder page of the new-project wizard. It labels the finish action "Create" and names "Finish"
 * as the next page.
 */
using System; 
using TELTATRO.CoreKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.AppKit;

namespace TELTATRO.LingoControlsKit {
  public class NewProjectFolderDialogPage : FolderDialogPage {
    protected override string NextPageName { get { return "Finish"; } }

    public NewProjectFolderDialogPage() {
      HelpSystemCSHID = "Start_New_Project_Wizard_Enter_Project_Name_Folder_Page";
    }

    protected override void OnDialogActivated(EventArgs e) {
      // Set before base activation. FolderDialogPage clears it again when the user navigates back.
      WizardDialog.FinishAction = "Create";
      base.OnDialogActivated(e);
    }
  }
}
