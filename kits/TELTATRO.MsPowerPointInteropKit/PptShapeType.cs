/*
 * Names the shape kinds the kit tells apart, with Unknown first as the zero default for a value
 * not set.
 */
namespace TELTATRO.MsPowerPointInteropKit
{
    // ------------------------------------------------------------------------------------------------

    public enum PptShapeType
    {
        Unknown,
        AutoShape,
        Callout,
        Line,
        Picture,
        Group
    }

    // ------------------------------------------------------------------------------------------------
}
