using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.LingoMdiEditorApi;
using System.Windows.Forms;

namespace TELTATRO.LingoControlsKit
{
    /// <summary>Host for numeric updown controls in a tool strip, like the
    /// zoom tools at the bottom of Word (only in 2007 though).</summary>
    public class PaginationToolStripHost : LabeledNumericUpDownToolStripHost
    {
        public PaginationToolStripHost(string text) : base (text) { }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        public override void Update(CommandContext cc)
        {
            if (cc.Value != null)
            {
                // Max is the highest page we know about, which can be where the Next button is sitting.
                if (TELTATRO.CoreKit.Value.GetDecimalValue(cc.Value, -1) > Maximum)
                {
                    Value = Maximum;
                    cc.Value = Maximum;


                    CommandRouter.TryInvoke(cc.FirstResponder, this, new NavigateLastPageCommand());
                }
                else
                {
                    Value = cc.Value;
                }
                
            }
            // Enabled is left alone while the box has focus, so an update cannot disable it while
            // the user is typing in it.
            if(!Control.ContainsFocus) Enabled = cc.Enabled;
        }
    }
}
