/*
 * Defines the View-group Update Project command as fixed metadata: a title, tooltip,
 * image-and-text display, two icon sizes and key tip U.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
    [ViewCommandGroup]
    public class ProjectRunDiffCommand : Command
    {
        public override Image Image { get { return LoadImage(typeof(Editor), "LingoMdiEditor/ProjectRunDiffCommand.Image"); } }
        public override string MenuTitle { get { return "Update Project..."; } }
        /// <summary>
        /// The other View commands in this namespace that override AutoWaitCursor return true; this
        /// one returns false.
        /// </summary>
        public override bool AutoWaitCursor { get { return false; } }
        public override string ToolTipText { get { return "Update with changes to the original"; } }
        public override ToolStripItemDisplayStyle DisplayStyle { get { return ToolStripItemDisplayStyle.ImageAndText; } }
        public override BitmapSource LargeImage { get { return LoadImage("LingoMdiEditor/ProjectRunDiffCommand.LargeImage.png"); } }
        /// <summary>
        /// ToolsUploadAllStringsCommand also uses key tip U.
        /// </summary>
        public override string KeyTip { get { return "U"; } }
    }
}
