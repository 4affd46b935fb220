/*
 * Builds review output for the files chosen on the previous wizard page, on a background thread.
 * When the page is activated it reads the output type and the selected files from the hosting
 * SaveFilesForReviewWizardDialog. GenerateOutput first restores each selected file through its
 * XLIFF object. It then copies a bundled template and the project's target folder into a temporary
 * directory, writes one page layout and one TOC entry per file, and compiles the target. On
 * success the output goes to the project's Output folder and is sent on; on failure the error is
 * reported and the dialog closes.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.MsWordInteropKit;
using TELTATRO.XliffKit;
using TELTATRO.XmlKit;
using System.Xml;

namespace TELTATRO.LingoMdiEditorKit
{
  public class GenerateOutputDialogPage : Dialog
  {
    private System.ComponentModel.IContainer components;
    private TextBox textBox1;
    private ProgressBar progressBar1;
    /// <summary>
    /// Target type taken from the files page. It is "PDF" when the page returns null, and "MsWord"
    /// adds a pass that sets the document language.
    /// </summary>
    private string mOutputType;
    /// <summary>
    /// Set on the UI thread in OnDialogActivated and read by the background task, which waits in
    /// RestoreXliff until it is non-null.
    /// </summary>
    private UrlList mSelectedUrls;

    public GenerateOutputDialogPage(LingoProject project)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      Project = project;
      // Makes the base dialog run OnDoBackgroundThreadTask, and so GenerateOutput, off the UI
      // thread.
      EnableBackgroundThread = true;
    }

    public LingoProject Project { get; set; }

    public override TextBox LogBox
    {
      get { return textBox1;  }
    }

    public override ProgressBar ProgressBar
    {
      get { return progressBar1; }
    }

    protected override void OnDialogActivated(EventArgs e)
    {
      base.OnDialogActivated(e);

      WizardDialog.WizardSubheading = "Generating output...";
      // This is the last page, so no next page is set.
      WizardDialog.SetNextPage(null);

      // The cast requires this page to be hosted by SaveFilesForReviewWizardDialog; any other host
      // throws InvalidCastException.
      var d = (SaveFilesForReviewWizardDialog)WizardDialog;

      mOutputType = d.FilesPage.OutputType ?? "PDF";

      mSelectedUrls = d.FilesPage.GetSelectedUrls();
    }

    protected override void OnDoBackgroundThreadTask(EventArgs e)
    {
      GenerateOutput();
    }

    public void GenerateOutput()
    {
      // Must run before the target folder is copied below, so the copies include the restored
      // files.
      RestoreXliff();

      var tempDir = Url.GenerateTemporaryDirectory();
      IUrl outDir = Project.BaseUrl.AddFolder("Output");

      // Clears the previous run's output so stale files don't mix with the new ones.
      FileSystem.Shared.TryDeleteFolder(outDir);

      var templateFolder = new Url("resources:OutputTemplate");

      FileSystem.Shared.TryCopyContents(FileCopy.Force, templateFolder, tempDir, null, null,
        FileTreeOperation.Recursive, FolderCopy.Force, ReadOnlyAction.NoCopyReadOnly, PostCopyAction.None);

      var targetRootFolder = new Url(tempDir, "Content/Target/");
      FileSystem.Shared.TryCopyContents(FileCopy.Force, Project.TargetFolder, targetRootFolder, null, null,
        FileTreeOperation.Recursive, FolderCopy.Force, ReadOnlyAction.NoCopyReadOnly, PostCopyAction.None);

      var catapultFile = new Url(tempDir, "OutputTemplate.flprj");

      var catapultProject = new CatapultProject();
      catapultProject.Load(catapultFile);

      var targetFileTemplate = new Url(tempDir, "Project/Targets/MyTarget.fltar");
      // The target is named after the project source file, e.g. a source named "Manual.lpj" gives
      // "Project/Targets/Manual.fltar".
      var targetFile = new Url(tempDir, String.Format("Project/Targets/{0}.fltar", Project.SourceUrl.NameWithoutExtension));

      FileSystem.Shared.TryCopyFile(targetFileTemplate, targetFile);

      var target = catapultProject.LoadTarget(targetFile);
      target.Type = mOutputType;
      target.Save();

      var pageLayoutFile =
        new Url(tempDir, "Content/Resources/PageLayouts/OutputLetter.flpgl");

      var plDoc = new XmlDocument();
      plDoc.Load(pageLayoutFile);
      // The same "topic_name" element is reused for every file: its text is overwritten before
      // each save of plDoc.
      var urlNode = plDoc.DocumentElement.LookupDescendantWithAttribute(null, "id", "topic_name");

      var tocFile = new Url(tempDir, "Project/TOCs/Master.fltoc");
      var tocDoc = new XmlDocument();
      tocDoc.Load(tocFile);

      // Only files that still exist are kept, so the numbering below counts existing files only.
      mSelectedUrls.RemoveNonExistentFiles(true);

      for (var i = 0; i < mSelectedUrls.Count; i++)
      {
        var fileUrl = mSelectedUrls[i];

        // Maps the file from the project's target folder to its copy under Content/Target, then to
        // a path rooted at tempDir for the TOC link.
        var copiedFileUrl = new Url(targetRootFolder, fileUrl.ToRelative(Project.TargetFolder));
        var tocLink = copiedFileUrl.ToRootFrom(tempDir);

        var tocEntry = tocDoc.CreateElement("TocEntry");
        tocEntry.SetAttribute("Title", tocLink.NameWithoutExtension);
        tocEntry.SetAttribute("Link", tocLink);
        tocEntry.SetAttribute("StartChapter", true);
        tocEntry.SetAttribute("PageType", "left");

        var newPlUrl = pageLayoutFile.Clone();
        // Layout copies are numbered from 1 in the template's folder: the first file gets
        // OutputLetter1.flpgl, the second OutputLetter2.flpgl.
        newPlUrl.Name = String.Format("OutputLetter{0}.flpgl", i + 1);

        var sourceUrlFull = new Url(fileUrl);
        // The layout shows the project's display name for the file, as a path relative to the
        // target folder.
        sourceUrlFull.Name = Project.GetDisplayName(fileUrl);
        var sourceUrl = sourceUrlFull.ToRelative(Project.TargetFolder);
        urlNode.InnerText = sourceUrl.ToString();
        plDoc.Save(newPlUrl);

        tocEntry.SetAttribute("PageLayout", newPlUrl.ToRootFrom(tempDir));

        tocDoc.DocumentElement.AppendChild(tocEntry);
      }
      tocDoc.Save(tocFile);

      using (var compiler = TargetCompilerLoaderClient.CreateCompiler(target))
      {
        var execContext = new ExecContext(this);
        compiler.ExecContext = execContext;

        bool succeeded = compiler.TryCompile();

        if (!succeeded)
        {
          // An abort by the user ends the task without reporting an error.
          if (UserAborted)
          {
            return;
          }
          UA.ReportException(compiler.LastExceptionString);
          
          // Makes OnBackgroundThreadFinished close the dialog instead of offering a Close button.
          UserAborted = true;
          FileSystem.Shared.TryDeleteFolder(tempDir);

          return;
        }   
      }

      if (mOutputType == "MsWord")
      {
        UpdateDocLanguages(target.OutputFolder);
      }

      FileSystem.Shared.TryCopyContents(FileCopy.Force, target.OutputFolder, outDir, null, null,
        FileTreeOperation.Recursive, FolderCopy.Force, ReadOnlyAction.NoCopyReadOnly, PostCopyAction.None);

      FileSystem.Shared.TryDeleteFolder(tempDir);

      FileSystem.Shared.SendFile("default", outDir);
    }

    private void UpdateDocLanguages(IUrl outputFolder)
    {
      // Word documents are gathered recursively. When there are none, the method returns before
      // any wrapper is created.
      var urlList = FileSystem.Shared.CollectFiles(outputFolder, Url.ExtensionListToPatternList(LingoProject.WordDocumentExtensionList),
                                        FileTreeOperation.Recursive);

      if (urlList.Count == 0)
      {
        return;
      }

      var wordWrapper = GetWordWrapper();

      foreach (var url in urlList)
      {
        wordWrapper.OpenCurrentDocument(url, false);
        wordWrapper.SetDocumentLanguage(Project.Language);
        // Each document is saved back over its own path in DocX format.
        wordWrapper.SaveCurrentDocumentAs(url, MsWordWrapper.FileFormat.DocX);
      }

      wordWrapper.Quit(true);
    }

    private static MsWordWrapper GetWordWrapper()
    {
      return new AsposeWrapper();
    }

    private void RestoreXliff()
    {
      var doc = new XmlDocument();
      // Polls every 10 ms; the loop never ends if the selection is never set.
      while (mSelectedUrls == null)
      {
        // The background thread may start before OnDialogActivated has set the selected files.
        Thread.Sleep(10);
      }


      foreach (var f in mSelectedUrls)
      {
        var x = XliffFile.GetXliff(f);
        
        x.Restore();

        doc.LoadWithoutDocType(f);
        doc.DocumentElement.SetAttributeString("xml:space", null);
        doc.Save(f);
      }
    }

    protected override void OnBackgroundThreadFinished(EventArgs e)
    {
      // After an abort or failed compile the dialog closes; after success Cancel becomes Close so
      // the log stays visible.
      if (UserAborted)
      {
        CloseDialog();
      }
      else
      {
        WizardDialog.MakeCancelButtonCloseButton();
      }
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      this.textBox1 = new System.Windows.Forms.TextBox();
      this.progressBar1 = new System.Windows.Forms.ProgressBar();
      this.SuspendLayout();
      // 
      // textBox1
      // 
      this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.textBox1.Location = new System.Drawing.Point(13, 39);
      this.textBox1.Multiline = true;
      this.textBox1.Name = "textBox1";
      this.textBox1.ReadOnly = true;
      this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.textBox1.Size = new System.Drawing.Size(393, 154);
      this.textBox1.TabIndex = 0;
      // 
      // progressBar1
      // 
      this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.progressBar1.Location = new System.Drawing.Point(13, 13);
      this.progressBar1.Name = "progressBar1";
      this.progressBar1.Size = new System.Drawing.Size(393, 10);
      this.progressBar1.TabIndex = 1;
      // 
      // GenerateOutputDialogPage
      // 
      this.ClientSize = new System.Drawing.Size(418, 205);
      this.Controls.Add(this.progressBar1);
      this.Controls.Add(this.textBox1);
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(434, 243);
      this.Name = "GenerateOutputDialogPage";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
