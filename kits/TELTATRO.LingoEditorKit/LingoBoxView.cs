/*
 * A text box view whose context menu and edit commands follow its read-only state, and whose
 * keyboard shortcuts go first through the editor's accelerator table. BuildContextMenu builds the
 * menu on each call: spelling entries for the selection's spell error, then cut, copy and paste,
 * then source, tag and termbase commands when the view is hosted outside preview. Cut and paste
 * report themselves disabled while the view is read-only, and a cut that is handled also signals a
 * content change.
 */
using System.Windows.Forms;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.MsWordInteropKit;
using TELTATRO.SpellCheckKit;
using TELTATRO.XmlKit;
using TELTATRO.XmlTextKit;
using TELTATRO.XmlTextApi;
using TELTATRO.LingoMdiEditorApi;



namespace TELTATRO.LingoEditorKit
{
    public class LingoBoxView : BoxView
    {
        public LingoBoxView(BoxLayout layout) : base(layout) { }

        protected override void BuildContextMenu()
        {
            StopTooltipTimer();

            ContextMenuStrip = Command.NewContextMenuStrip(this);

            ContextMenuStrip contextMenuStrip = ContextMenuStrip;

            SpellError se = BoxSelection.PrimarySpellError;

            if(se != null)
            {
                BuildSpellCheckMenu(se, contextMenuStrip);
            }

            // Cut and paste are added only when the view is editable, while both copy entries are
            // always offered.
            if(!ReadOnly)
            {
                new EditCutCommand().AddTo(this,contextMenuStrip);
            }

            new EditCopyCommand().AddTo(this, contextMenuStrip);
            new EditCopyXmlAsTextCommand().AddTo(this, contextMenuStrip);

            if(!ReadOnly)
            {
                new EditPasteCommand().AddTo(this, contextMenuStrip);
            }

            LingoBoxViewHostControl bvhc = BoxViewHostControl as LingoBoxViewHostControl;

            // The cast gives null when the view sits in another host control type; in that case,
            // as in preview, the source, tag and termbase entries are left out.
            if(bvhc != null && !bvhc.IsPreview)
            {
                Command.AddSeparatorTo(contextMenuStrip);
                new EditCopySourceCommand().AddTo(this, contextMenuStrip);
                new EditRetrieveTagCommand().AddTo(this, contextMenuStrip);
                new ToolsUploadTermbaseTermCommand().AddTo(this,contextMenuStrip);
            }

            Command.AddSeparatorTo(contextMenuStrip);   
        }

        public override bool OnEditCutCommand(CommandContext cc)
        {
            // During the update pass a read-only view reports cut as disabled and answers the
            // query itself; outside the update pass the base handler runs in every case.
            if(cc.InUpdate)
            {
                if(ReadOnly)
                {
                    cc.Enabled = false;
                    return true;
                }
            }

            bool result = base.OnEditCutCommand(cc);

            // Only a cut that the base handler reports as handled raises OnContentChanged; the
            // paste handler does not raise it here.
            if(result)
            {
                OnContentChanged();
            }

            return result;
        }

        public override bool OnEditPasteCommand(CommandContext cc)
        {
            if(cc.InUpdate)
            {
                if(ReadOnly)
                {
                    cc.Enabled = false;
                    return true;
                }
            }
                        
            return base.OnEditPasteCommand(cc);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Editor accelerators take precedence over the base key handling: when one matches,
            // the router's result is returned and base processing is skipped.
            Command cmd = this.Editor.LookupAccelerator(keyData);
           
            if (cmd!=null) 
                return CommandRouter.TryInvoke(this.Editor,this, cmd);
       
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
