/*
 * A layout that creates LingoBoxView instances, so views reached through a LingoBoxDocument get
 * the Lingo menu and command handling; each new view is recorded in BoxViews.
 */
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;
using TELTATRO.XmlTextKit;

namespace TELTATRO.LingoEditorKit
{
    public class LingoBoxLayout : BoxLayout
    {
        public LingoBoxLayout(BoxDocument doc, BoxLayoutSettings settings) : base(doc, settings) { }

        public override BoxView AddView()
        {
            LingoBoxView view = new LingoBoxView(this);

            BoxViews.Add(view);

            return view;
        }
    }
}
