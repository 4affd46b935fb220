/*
 * Holds two auto shape kinds; Unknown is listed first, so an unset value of this type reads as
 * Unknown.
 */
namespace TELTATRO.MsPowerPointInteropKit
{
    // ------------------------------------------------------------------------------------------------

    public enum PptAutoShapeType
    {
        Unknown,
        FlowchartConnector
    }

    // ------------------------------------------------------------------------------------------------
}
