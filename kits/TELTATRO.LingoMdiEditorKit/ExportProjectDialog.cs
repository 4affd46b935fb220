/*
 * A Windows Forms dialog that exports a translation project to a folder and name the user picks.
 * When the dialog activates, it fills the source and name fields from the project's first target
 * file and proposes a name that is not yet taken. Whenever a field changes, OnUpdateUI enables
 * Export only if neither the plain destination nor the bundled destination exists, and shows a
 * warning if one does. On accept, OnValidateInput checks folder, drive, name and destination in
 * turn, then runs Export; if that fails, anything written at the destination is deleted and
 * validation is cancelled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoControlsKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;

namespace TELTATRO.LingoMdiEditorKit
{
  public class ExportProjectDialog : Dialog
  {
    /// <summary>
    /// Filled lazily by MainProjectFile; stays null until that property finds a first target file.
    /// </summary>
    private IUrl mMainProjectFile;
    /// <summary>
    /// Overwritten by every read of ExportDestination or ExportBundleDestination, so it holds
    /// whichever was computed last.
    /// </summary>
    private IUrl mDestination;
    /// <summary>
    /// Set by Export when the progress dialog returns Cancel; OnValidateInput reads it to skip the
    /// failure message.
    /// </summary>
    private bool mWasCanceled;

    #region properties
    public LingoProject Project { get; set; }


    /// <summary>
    /// Read from the zip checkbox, defaulting to false, and handed to the progress dialog.
    /// </summary>
    protected bool DoMakeZip
    {
      get { return GetControlBool( mMakeZip, false ); }
      set { SetControl( mMakeZip, value ); }
    }

    /// <summary>
    /// Caches the first entry of TargetProjectFiles; if the collection is empty or that entry is
    /// not an IUrl, the cache stays null and the lookup is repeated on the next read.
    /// </summary>
    private IUrl MainProjectFile
    {
      get
      {
        if( mMainProjectFile != null )
          return mMainProjectFile;

        var it = Project.TargetProjectFiles.GetEnumerator();

        if( it.MoveNext() )
          mMainProjectFile = it.Current as IUrl;

        return mMainProjectFile;
      }
    }
    
    /// <summary>
    /// Joins the folder and name fields; projects that export to a folder, and empty names, keep
    /// the bare path, while the rest get the main project file's extension through ToExtension.
    /// </summary>
    private IUrl ExportDestination
    {
      get
      {
        string target = GetControlString( mTarget );
        string name = GetControlString( mName );
        var t = new Url( target, name );

        if( Project.RequiresFolderOnExport || string.IsNullOrEmpty( name ) )
          mDestination = t;
        else
          mDestination = t.ToExtension( MainProjectFile.Extension );

        return mDestination;
      }
    }

    /// <summary>
    /// Same as ExportDestination but nested in a subfolder named after the project, e.g. folder
    /// "D:\Out" and name "Book" give Url("D:\Out\Book", "Book").
    /// </summary>
    private IUrl ExportBundleDestination
    {
      get
      {
        string target = GetControlString( mTarget );
        string name = GetControlString( mName );
        target = target + @"\" + name;
        var t = new Url( target, name );

        if( Project.RequiresFolderOnExport || string.IsNullOrEmpty( name ) )
          mDestination = t;
        else
          mDestination = t.ToExtension( MainProjectFile.Extension );

        return mDestination;
      }
    }
    #endregion

    public ExportProjectDialog()
    {
      InitializeComponent();
      SetControlProperty( mTarget, "savevalue", true );
      HelpSystemCSHID = "Export_Translated_Project_Dialog";
    }

    #region events
    protected override bool OnControlClicked( Control c )
    {
      if( c == mBrowse )
      {
        // A null path means the chooser was dismissed, and the fields stay unchanged.
        IUrl path = SelectFolder( this, "Select a folder for the translated project" );

        if( path != null )
        {
          SetControl( mTarget, path.ToFileSystemPath() );
          // The name is made unique in the new folder, then OnUpdateUI refreshes the Export button
          // and the warning for the new path.
          GenerateAndSetUniqueFile( mName, mTarget, path );
          OnUpdateUI( mTarget );
        }

        return true;
      }
      return base.OnControlClicked( c );
    }

    protected override void OnDialogActivated( EventArgs e )
    {
      // Only the first target file is used, because of the break; an empty collection leaves both
      // fields as they were.
      foreach( IUrl u in Project.TargetProjectFiles )
      {
        SetControl( mSource, u.ToUIString() );
        SetControl( mName, u.GetFileName() );
        break;
      }

      Url path = new Url( GetControlString( mTarget ) );
      // The proposed unique folder's name, without extension, replaces the name taken from the
      // source file.
      IUrl uniquePath = GenerateAndSetUniqueFolder( mName, path, string.Empty );
      SetControl( mName, uniquePath.NameWithoutExtension );
      base.OnDialogActivated( e );
    }

    protected override void OnDialogInit( EventArgs e )
    {
      base.OnDialogInit( e );
    }

    protected override void OnDialogVisible( EventArgs e )
    {
      base.OnDialogVisible( e );
    }

    protected override void OnSelectedIndexChanged( Control c )
    {
      base.OnSelectedIndexChanged( c );
    }

    protected override void OnUpdateUI( Control c )
    {
      // Export stays disabled for an empty folder or when either candidate destination exists; the
      // warning appears only when the cause is a name collision, not a blank field.
      bool enableOK = !string.IsNullOrEmpty( GetControlString( mTarget ) ) &&
                      !AlreadyExists( ExportDestination ) &&
                      !AlreadyExists( ExportBundleDestination );

      mOK.Enabled = enableOK;
      mDuplicateWarning.Visible = !enableOK && !string.IsNullOrEmpty( GetControlString( mTarget ) ) &&
                                  !string.IsNullOrEmpty( GetControlString( mName ) ) &&
                                  ( AlreadyExists( ExportBundleDestination ) || AlreadyExists( ExportDestination ) );
      base.OnUpdateUI( c );
    }

    protected override void OnValidateInput( CancelEventArgs e )
    {
      // In PreviewMode every check and the export itself are skipped.
      if( !PreviewMode )
      {
        if( !ValidateNonEmpty( mTarget, "Exported project folder" ) )
        {
          e.Cancel = true;
          return;
        }

        if( !ValidatePath( mTarget, "Exported project folder", false ) )
        {
          e.Cancel = true;
          return;
        }

        // Matches a leading drive root such as "E:\" in any case; if that root directory is
        // absent, the volume is reported missing, while paths without a drive letter skip this
        // check.
        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex( @"^([a-z]:\\)", System.Text.RegularExpressions.RegexOptions.IgnoreCase );
        var m = r.Match( GetControlString( mTarget ) );

        if( m.Success )
        {
          Url target = new Url( m.Value );
          if( !target.DoesDirectoryExist() )
          {
            UA.Format( "The volume {0} is not available. Please enter another folder path.", m.Value );

            UA.ReportException();
            ShowValidationError( mTarget );
            e.Cancel = true;
            return;
          }
        }


        if( !ValidateAbsolutePath( mTarget, "Exported project folder", false ) )
        {
          e.Cancel = true;
          return;
        }

        if( !ValidateNonEmpty( mName, "Exported project name" ) )
        {
          e.Cancel = true;
          return;
        }

        if( !ValidateFileName( mName, "Exported project name", false ) )
        {
          e.Cancel = true;
          return;
        }

        if( AlreadyExists( ExportDestination ) )
        {
          UA.Format( "The destination \"{0}\" already exists.  Please enter another.", ExportDestination.ToFileSystemPath() );

          UA.ReportException();
          ShowValidationError( mName );
          e.Cancel = true;
          return;
        }

        if( !ExportDestination.IsLocalFile )
        {
          UA.Format( "The folder \"{0}\" is not valid.  Please enter another.", ExportDestination.ToFileSystemPath() );

          UA.ReportException();
          ShowValidationError( mTarget );
          e.Cancel = true;
          return;
        }

        // If export fails, whatever exists at the destination, folder or file, is removed; the
        // error appears only if something existed there and the user did not cancel.
        if( !Export( ExportDestination ) )
        {
          if( FileSystem.Shared.DoesExist( ExportDestination ) )
          {
            if( FileSystem.Shared.IsFolder( ExportDestination ) )
              FileSystem.Shared.TryDeleteFolder( ExportDestination );
            else
              FileSystem.Shared.TryDeleteFile( ExportDestination );

            if( !mWasCanceled )
              UA.ReportException( string.Format( "Unable to export {0}", ExportDestination.Name ) );
          }

          e.Cancel = true;
          return;
        }
      }

      base.OnValidateInput( e );
    }
    #endregion



    private bool AlreadyExists( IUrl u )
    {
      return u.DoesDirectoryExist() || u.DoesFileExist();
    }

    #region exchange methods
    /// <summary>
    /// Returns false early if either prerequisite check fails; otherwise it runs the progress
    /// dialog and returns true only if the run was not aborted and did not end with Cancel.
    /// </summary>
    protected bool Export( IUrl url )
    {
      if( this.LackingOffice( url ) )
        return false;

      if( this.LackingFrame( url ) )
        return false;


      if( GlobalVariables.InTrial )
      {
        UA.ReportWarning( "Lingo is in trial mode, so your content will be scrambled after export.", "Trial Mode" );
      }

      using( var prog = new ExportProjectProgressDialog( Project, url, DoMakeZip ) )
      {
        // Reset before each run, so a cancel from an earlier attempt does not hide a later
        // failure.
        mWasCanceled = false;

        DialogResult dr = prog.Run( this );

        if( prog.Aborted || prog.UserAborted || dr == DialogResult.Cancel )
        {
          // An abort that does not return Cancel leaves this false, so the caller still reports
          // the failure.
          mWasCanceled = dr == DialogResult.Cancel;
          return false;
        }
      }


      return true;

    }


    #endregion




    protected override void Dispose( bool disposing )
    {
      if( disposing && components != null )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Windows generated code
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button mCancel;
    private System.Windows.Forms.Button mOK;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.TextBox mSource;
    private System.Windows.Forms.Button mBrowse;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox mTarget;
    private System.Windows.Forms.TextBox mName;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label mDuplicateWarning;
    private CheckBox mMakeZip;

    private void InitializeComponent()
    {
      this.mCancel = new System.Windows.Forms.Button();
      this.mOK = new System.Windows.Forms.Button();
      this.label6 = new System.Windows.Forms.Label();
      this.mSource = new System.Windows.Forms.TextBox();
      this.mBrowse = new System.Windows.Forms.Button();
      this.label2 = new System.Windows.Forms.Label();
      this.mTarget = new System.Windows.Forms.TextBox();
      this.mName = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.mDuplicateWarning = new System.Windows.Forms.Label();
      this.mMakeZip = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // mCancel
      // 
      this.mCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.mCancel.Location = new System.Drawing.Point( 313, 218 );
      this.mCancel.Margin = new System.Windows.Forms.Padding( 3, 3, 3, 1 );
      this.mCancel.Name = "mCancel";
      this.mCancel.Size = new System.Drawing.Size( 79, 23 );
      this.mCancel.TabIndex = 8;
      this.mCancel.Text = "Cancel";
      // 
      // mOK
      // 
      this.mOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.mOK.Location = new System.Drawing.Point( 231, 218 );
      this.mOK.Name = "mOK";
      this.mOK.Size = new System.Drawing.Size( 75, 23 );
      this.mOK.TabIndex = 7;
      this.mOK.Text = "Export";
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point( 5, 12 );
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size( 88, 13 );
      this.label6.TabIndex = 0;
      this.label6.Text = "Project to Export:";
      // 
      // mSource
      // 
      this.mSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.mSource.Location = new System.Drawing.Point( 8, 28 );
      this.mSource.Name = "mSource";
      this.mSource.ReadOnly = true;
      this.mSource.Size = new System.Drawing.Size( 384, 20 );
      this.mSource.TabIndex = 1;
      // 
      // mBrowse
      // 
      this.mBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.mBrowse.Location = new System.Drawing.Point( 287, 177 );
      this.mBrowse.Margin = new System.Windows.Forms.Padding( 3, 3, 3, 1 );
      this.mBrowse.Name = "mBrowse";
      this.mBrowse.Size = new System.Drawing.Size( 105, 20 );
      this.mBrowse.TabIndex = 6;
      this.mBrowse.Text = "Browse...";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point( 5, 135 );
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size( 95, 13 );
      this.label2.TabIndex = 4;
      this.label2.Text = "Destination Folder:";
      // 
      // mTarget
      // 
      this.mTarget.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.mTarget.Location = new System.Drawing.Point( 8, 151 );
      this.mTarget.Name = "mTarget";
      this.mTarget.Size = new System.Drawing.Size( 384, 20 );
      this.mTarget.TabIndex = 5;
      // 
      // mName
      // 
      this.mName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.mName.Location = new System.Drawing.Point( 8, 85 );
      this.mName.Name = "mName";
      this.mName.Size = new System.Drawing.Size( 384, 20 );
      this.mName.TabIndex = 3;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point( 5, 68 );
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size( 108, 13 );
      this.label1.TabIndex = 2;
      this.label1.Text = "Destination Filename:";
      // 
      // mDuplicateWarning
      // 
      this.mDuplicateWarning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.mDuplicateWarning.AutoSize = true;
      this.mDuplicateWarning.Location = new System.Drawing.Point( 5, 184 );
      this.mDuplicateWarning.Name = "mDuplicateWarning";
      this.mDuplicateWarning.Size = new System.Drawing.Size( 103, 13 );
      this.mDuplicateWarning.TabIndex = 9;
      this.mDuplicateWarning.Text = "Name already in use";
      this.mDuplicateWarning.Visible = false;
      // 
      // mMakeZip
      // 
      this.mMakeZip.AutoSize = true;
      this.mMakeZip.Location = new System.Drawing.Point( 13, 223 );
      this.mMakeZip.Name = "mMakeZip";
      this.mMakeZip.Size = new System.Drawing.Size( 150, 17 );
      this.mMakeZip.TabIndex = 10;
      this.mMakeZip.Text = "Make a zip file after export";
      this.mMakeZip.UseVisualStyleBackColor = true;
      // 
      // ExportProjectDialog
      // 
      this.AcceptButton = this.mOK;
      this.CancelButton = this.mCancel;
      this.ClientSize = new System.Drawing.Size( 404, 251 );
      this.Controls.Add( this.mMakeZip );
      this.Controls.Add( this.mDuplicateWarning );
      this.Controls.Add( this.label1 );
      this.Controls.Add( this.mName );
      this.Controls.Add( this.mTarget );
      this.Controls.Add( this.label2 );
      this.Controls.Add( this.mBrowse );
      this.Controls.Add( this.mSource );
      this.Controls.Add( this.label6 );
      this.Controls.Add( this.mOK );
      this.Controls.Add( this.mCancel );
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size( 420, 289 );
      this.Name = "ExportProjectDialog";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.Text = "Export Finished Translation";
      this.ResumeLayout( false );
      this.PerformLayout();
    }
    #endregion
  }
}
