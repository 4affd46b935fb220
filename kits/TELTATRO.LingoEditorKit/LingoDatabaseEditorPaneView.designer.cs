using TELTATRO.AppKit;
using TELTATRO.LingoControlsKit;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.Integration;
namespace TELTATRO.LingoEditorKit
{
    partial class LingoDatabaseEditorPaneView
    {
        private ElementHost mHost;
        private void InitializeComponent()
        {
            this.mHost = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // mHost
            // 
            this.mHost.Child = this.mSegmentTable;
            this.mHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(this.mHost);
            // 
            // LingoDatabaseEditorPaneView
            // 
            this.Name = "LingoDatabaseEditorPaneView";
            this.Size = new System.Drawing.Size(794, 562);
            this.ResumeLayout(false);

        }
    }
}
