/*
 * Shows a progress dialog that uploads translations to a translation memory through a
 * SelectionUploadController. The constructors store the project, translation memory and optional
 * file list. Do builds the controller from these, shares the execution context, runs it and logs
 * the upload count. ResultSummary is empty until Do has created the controller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.XmlKit;

namespace TELTATRO.LingoControlsKit {
  public class MultipleFileUploadProgressDialog : GenerateDialog
  {
    protected SelectionUploadController Controller { get; set; }
    protected IEnumerable<IUrl>  FilesToUpload { get; set; }
    /// <summary>
    /// Reads the count from the controller, so it reports the last run of Do.
    /// </summary>
    public string ResultSummary {
      get {
        if (Controller == null) {
          return string.Empty;
        }
        else {
          return string.Format("Uploaded {0} translations to the translation memory",
            Controller.UploadedTranslations);
        }
      }
    }

    protected override string ReportTitle {
      get { return "TM Upload"; }
    }

    protected override string LogDescription {
      get {
        // The wording depends only on whether a translation memory was passed in.
        if (TranslationMemory == null) {
          return "Applied translation memory to the project";
        }
        else {
          return "Applied project translation memories";
        }
      }
    }

    /// <summary>
    /// Passes null for the file list.
    /// </summary>
    public MultipleFileUploadProgressDialog(LingoProject p, ITranslationMemoryController tm) : this(p, tm, null) {}

    public MultipleFileUploadProgressDialog(LingoProject p, ITranslationMemoryController tm,
      IEnumerable<IUrl>  files)
    {
      Project = p;
      TranslationMemory = tm;
      FilesToUpload = files;
    }

    protected override void OnBackgroundThreadFinished(EventArgs e)
    {
      base.OnBackgroundThreadFinished(e);
    }

    protected override bool OnControlClicked(Control c)
    {
      return base.OnControlClicked(c);
    }

    protected override void OnDialogInit(EventArgs e)
    {
      base.OnDialogInit(e);
    }

    protected override void OnDialogVisible(EventArgs e)
    {
      base.OnDialogVisible(e);
    }

    protected override void OnUpdateUI(Control c)
    {
      base.OnUpdateUI(c);
    }

    public override void Do() {
      Controller = new SelectionUploadController(Project, TranslationMemory, FilesToUpload);
      // Sharing the execution context lets the controller report status and logs through this
      // dialog.
      Controller.ExecContext = ExecContext;
      Controller.Process();
      this.ExecContext.SetStatus("Done.");
      this.ExecContext.LogStandard("Uploaded {0} translations to active translation memories.", Controller.UploadedTranslations);
    }
  }
}
