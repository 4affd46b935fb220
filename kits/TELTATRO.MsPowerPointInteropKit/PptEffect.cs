/*
 * Names the transition effects the kit can express; Unknown is first and so is the zero default of
 * the type.
 */
namespace TELTATRO.MsPowerPointInteropKit
{
    // ------------------------------------------------------------------------------------------------

    public enum PptEffect
    {
        Unknown,
        /// <summary>
        /// None is kept apart from Unknown, so a value that explicitly means no effect is not
        /// confused with one never set.
        /// </summary>
        None,
        BoxIn,
        BoxOut,
        Cut,
        CutThroughBlack,
        Dissolve,
        Fade,
        FadeSmoothly,
        UncoverDown,
        UncoverLeft,
        UncoverLeftDown,
        UncoverLeftUp,
        UncoverRight,
        UncoverRightDown,
        UncoverRightUp,
        UncoverUp,
        Wedge,
        Wheel1Spoke,
        WipeDown,
        WipeLeft,
        WipeRight,
        WipeUp
    }

    // ------------------------------------------------------------------------------------------------
}
