/*
 * A box document that reuses an existing layout whose settings equal the requested ones. Otherwise
 * it creates a LingoBoxLayout, marks itself as the owner and caches the layout in BoxLayouts, so a
 * later request with equal settings returns that same layout.
 */
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;
using TELTATRO.XmlTextKit;

namespace TELTATRO.LingoEditorKit
{
    public class LingoBoxDocument : BoxDocument
    {
        public LingoBoxDocument(Mode mode) : base(mode) { }

        public override BoxLayout GetLayout(BoxLayoutSettings settings)
        {
            foreach(BoxLayout layout in BoxLayouts)
            {
                if(layout.Settings.Equals(settings))
                    return layout;
            }

            LingoBoxLayout layout2 = new LingoBoxLayout(this, settings);

            layout2.Owner = this;
            BoxLayouts.Add(layout2);

            return layout2;
        }
    }
}
