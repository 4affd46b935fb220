/*
 * Names three presentation file formats; there is no Unknown member, so the zero default is
 * Presentation.
 */
namespace TELTATRO.MsPowerPointInteropKit
{
    // ------------------------------------------------------------------------------------------------

    public enum PptFileType
    {
        Presentation,
        XMLPresentation,
        OpenXMLPresentation
    }

    // ------------------------------------------------------------------------------------------------
}
