/*
 * Names the advance modes a caller can pick; Unknown comes first, so it is the zero value and the
 * default.
 */
namespace TELTATRO.MsPowerPointInteropKit
{
    // ------------------------------------------------------------------------------------------------

    public enum PptAdvanceMode
    {
        Unknown,
        AdvanceOnClick,
        AdvanceOnTime
    }

    // ------------------------------------------------------------------------------------------------
}
