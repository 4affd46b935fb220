/*
 * Gives this kit its own string lookup: each static method hides the StringManager method of the
 * same name and forwards the call with typeof(S) added.
 */
using TELTATRO.CoreKit;

namespace TELTATRO.MsPowerPointInteropKit
{
    // ------------------------------------------------------------------------------------------------

    internal abstract class S : StringManager
    {
        public static new string Get( int id, string s )
        {
            // Only typeof(S) is added here; id and s pass through unchanged, as in S.Get(1, "...")
            // calls elsewhere in the kit.
            return StringManager.Get( typeof( S ), id, s );
        }

        public static new string Get( StringList langs, int id, string s )
        {
            return StringManager.Get( langs, typeof( S ), id, s );
        }

        public static new string GetSL( int id, string s )
        {
            return StringManager.GetSL( typeof( S ), id, s );
        }
    }

    // ------------------------------------------------------------------------------------------------
}
