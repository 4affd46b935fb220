/*
 * A host control that loads content into Lingo box documents in editor mode. A URL either carries
 * an already loaded LingoBoxDocument in its Tag, which is reused, or is loaded into a new document
 * with HTML patches enabled. An XmlDocument load disposes any current document before building a
 * new one. Each path ends in the BoxDocument overload.
 */
using System.Windows.Forms;
using System.Xml;

using TELTATRO.CoreKit;
using TELTATRO.XmlKit;
using TELTATRO.XmlTextKit;


namespace TELTATRO.LingoEditorKit
{
    public class LingoBoxViewHostControl : BoxViewHostControl
    {
        /// <summary>
        /// When true, a hosted LingoBoxView leaves out the source, tag and termbase menu entries.
        /// </summary>
        public bool IsPreview { get; set; }

        public LingoBoxViewHostControl() : base() { }

        public override void LoadDocument(BoxDocument doc)
        {
            base.LoadDocument(doc);
        }

        public override void LoadDocument(IUrl path)
        {
            // The URL is stored before either branch runs, so a later XmlDocument load can use it
            // as the source URL.
            ReferenceUrl = path;

            LingoBoxDocument filebdoc;

            if(path.Tag is LingoBoxDocument)
            {
                filebdoc = path.Tag as LingoBoxDocument;
                LoadDocument(filebdoc);
                return;
            }

            filebdoc = new LingoBoxDocument(BoxDocument.Mode.Editor);
            filebdoc.EnableHtmlPatches = true;
            filebdoc.ExecContext = ExecContext;
            filebdoc.Load(path);

            LoadDocument(filebdoc);
        }

        public override void LoadDocument(XmlDocument xmldoc)
        {
            if(BoxDocument != null)
            {
                BoxDocument.Dispose();
                BoxDocument = null;
            }

            LingoBoxDocument bdoc = new LingoBoxDocument(BoxDocument.Mode.Editor);
            bdoc.ExecContext = ExecContext;

            // The reference URL is used only when the XML has no base URI of its own; for example,
            // XML built in memory with an empty BaseURI gets the last loaded URL.
            if(ReferenceUrl != null && string.IsNullOrEmpty(xmldoc.BaseURI))
            {
                bdoc.SourceUrl = ReferenceUrl;
            }

            bdoc.Load(xmldoc);

            LoadDocument(bdoc);
        }
    }
}
