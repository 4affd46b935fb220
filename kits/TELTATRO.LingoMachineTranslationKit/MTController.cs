/*
 * Declares the machine translation contracts. A controller holds provider wrappers, which are
 * added by enum value, along with a language pair, and it returns suggestions keyed by tokenized
 * string. Each wrapper stores a key and user and turns a plain string into a list of candidate
 * translations.
 */
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.LingoMachineTranslationKit
{
    public interface IMTController
    {
        List<IMTWrapper> Wrappers
        {
            get;
        }

        string SourceLanguage { get; set; }
        string TargetLanguage { get; set; }

        Dictionary<ITokenizedString, string> GetMTSuggestions(ITokenizedString source);
        void AddWrapper(MTProviders provider);

    }

    public interface IMTWrapper
    {
        string MTKey
        {
            get;
        }

        string MTUser
        {
            get;
        }

        void SetMTKey(string mtKey);
        void SetMTUser(string mtUser);

        List<string> MTString(string source, string sourceLanguage, string targetLanguage);
        string MTProviderName();
    }
}
