/*
 * Lists the machine translation providers; a wrapper's name is its value's ToString text.
 */
using System.Runtime.Serialization.Json;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoMachineTranslationKit
{
    public enum MTProviders
    {
        GOOGLE,
        MICROSOFT,
        BEGLOBAL,
        MYMEMORY
    };
}
