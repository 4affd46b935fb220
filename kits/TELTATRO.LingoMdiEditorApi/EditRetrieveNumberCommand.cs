using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to retrieve the next number from the source and put it in the target segment.
  /// </summary>
  [EditCommandGroup]
  public class EditRetrieveNumberCommand : LingoCommand {
    #region Singleton

    /// <summary>
    /// Singleton command instance usable anywhere
    /// </summary>
    private static EditRetrieveNumberCommand smStaticCommand;

    /// <summary>
    /// Get the singleton command instance.
    /// </summary>
    public static EditRetrieveNumberCommand StaticCommand {
      // Built on first read; every later read returns that same instance.
      get {
        if(smStaticCommand != null) {
          return smStaticCommand;
        }
        // Reached only while the field is still null.
        smStaticCommand = new EditRetrieveNumberCommand();
        return smStaticCommand;
      }
    }
    #endregion Singleton

    #region Command overrides

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      [DebuggerStepThrough]
      get {
        // The menu title differs from OperationName below, so menus and ribbons label this command
        // differently.
        return "Add Next Number";
      }
    }
    
    /// <summary>
    /// Get the operation name (for tooltips and ribbons)
    /// </summary>
    public override string OperationName {
      [DebuggerStepThrough]
      get {
        // Ribbon and tooltip name; it differs from MenuTitle on purpose of display only, and each
        // must be edited on its own.
        return "Retrieve Number";
      }
    }

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      [DebuggerStepThrough]
      get {
        return "Copy the next number from the source segment into the target segment.";
      }
    }

    /// <summary>
    /// Get the toolstrip display style for this command.
    /// </summary>
    public override ToolStripItemDisplayStyle DisplayStyle {
      get {
        return ToolStripItemDisplayStyle.Image;
      }
    }

    /// <summary>
    /// Gets the image of the command.
    /// </summary>
    public override Image Image {
      get {
        return LoadImage(typeof(Editor), "LingoMdiEditor/EditRetrieveNumberCommand.Image");
      }
    }

    /// <summary>
    /// Gets a new x18 bitmap of the command.
    /// </summary>
    public override BitmapSource LargeImage {
      get {
        return LoadImage("LingoMdiEditor/EditRetrieveNumberCommand.LargeImage.png");
      }
    }

    /// <summary>
    /// Gets the KeyTip associated with this command if it is in the ribbon.
    /// </summary>
    public override string KeyTip {
      get {
        return "CN";
      }
    }

    /// <summary>
    /// Get the command shortcut key combination.
    /// </summary>
    public override Keys ShortcutKeys {
      get {
        // Oemcomma is the comma key on the main keyboard, so the chord is Ctrl+comma.
        return Keys.Control | Keys.Oemcomma;
      }
    }

    #endregion Command overrides
  }
}
