using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.LingoMachineTranslationKit
{
    /// <summary>
    /// Controller for machine translation
    /// </summary>
    public class LingoMTController : IMTController
    {
        private static readonly string mMTTagPre = "<MTLINGO>";
        private static readonly string mMTTagPost = "</MTLINGO>";
        /// <summary>
        /// One marker character between MTLINGO tags; group 1 is the marker. The markers are placed
        /// inside a character class.
        /// </summary>
        private static readonly Regex mMTTokenRegex = new Regex(string.Format("{0}" + "([{1}])" + "{2}", mMTTagPre, TagHelpers.Markers, mMTTagPost), RegexOptions.Compiled);
        List<IMTWrapper> mWrappers;

        /// <summary>
        /// Gets the wrappers.
        /// </summary>
        /// <value>
        /// The wrappers.
        /// </value>
        public List<IMTWrapper> Wrappers
        {
            get { return mWrappers; }
        }

        /// <summary>
        /// Gets or sets the source language.
        /// </summary>
        /// <value>
        /// The source language.
        /// </value>
        public string SourceLanguage { get; set; }

        /// <summary>
        /// Gets or sets the target language.
        /// </summary>
        /// <value>
        /// The target language.
        /// </value>
        public string TargetLanguage { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LingoMTController" /> class.
        /// </summary>
        public LingoMTController(string sourceLanguage, string targetLanguage)
        {
            mWrappers = new List<IMTWrapper>();
            SourceLanguage = sourceLanguage;
            TargetLanguage = targetLanguage;
        }

        /// <summary>
        /// Replaces the tags with an internal representation.
        /// </summary>
        /// <param name="mtNonTagged">The mt non tagged.</param>
        /// <returns></returns>
        public static string PrepareMTTags(string mtNonTagged)
        {
            StringBuilder sb = new StringBuilder(mtNonTagged);
            MatchCollection mc = TagHelpers.TokenRegex.Matches(sb.ToString()); // find each tag match in original string
            // From the last match back, so wrapping a tag does not move the indices of the ones
            // before it. The count of 1 limits each Replace to the match's own position.
            for (int i = mc.Count - 1; i >= 0; i--)
            {
                Match m = mc[i];
                sb.Replace(m.Value, mMTTagPre + m.Value + mMTTagPost,
                    m.Index, 1);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Replaces the tags back with proper tag characters.
        /// </summary>
        /// <param name="mtTag">The mt tag.</param>
        /// <returns></returns>
        public static string ReplaceMTTags(string mtTag)
        {
            StringBuilder sb = new StringBuilder(mtTag);
            MatchCollection mc = mMTTokenRegex.Matches(mtTag);
            foreach (Match m in mc)
            {
                // Replace changes every equal wrapped marker at once; a later match of the same
                // marker then finds nothing left.
                sb.Replace(m.Value, m.Groups[1].Value);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Gets the suggestions of every machine translation wrapper, each mapped to the names of the providers that returned it.
        /// </summary>
        /// <param name="source">The source text.</param>
        /// <returns></returns>
        public Dictionary<ITokenizedString, string> GetMTSuggestions(ITokenizedString source)
        {
            Dictionary<ITokenizedString, string> results = new Dictionary<ITokenizedString, string>();

            foreach (IMTWrapper wrapper in Wrappers)
            {
                // Tag markers go wrapped, so a provider that keeps markup (Google's html format)
                // returns them in place; each translation is rebuilt with the source's tags.
                List<string> translatedList = wrapper.MTString(
                    PrepareMTTags(source.ComparisonString), SourceLanguage, TargetLanguage);
                if (translatedList == null)
                    continue;

                for (int i = 0; i < translatedList.Count; i++)
                {
                    TokenizedString ts = new TokenizedString(ReplaceMTTags(translatedList[i]), source.Tags);
                    ts.UpdateLocationsAfterSplit();
                    // Equal suggestions from several providers are merged, e.g. "GOOGLE,
                    // MICROSOFT".
                    if (!results.ContainsKey(ts))
                    {
                        results.Add(ts, wrapper.MTProviderName());
                    }
                    else
                    {
                        results[ts] = results[ts] + ", " + wrapper.MTProviderName();
                    }
                }
            }
            return results;
        }


        /// <summary>
        /// Adds a MT wrapper by MT Provider type
        /// </summary>
        /// <param name="provider"></param>
        public void AddWrapper(MTProviders provider)
        {
            // Any other provider adds nothing; adding one twice makes it answer twice.
            switch(provider)
            {
                case MTProviders.GOOGLE:
                    mWrappers.Add(new GoogleMT());
                    break;
                case MTProviders.MICROSOFT:
                    mWrappers.Add(new MicrosoftMT());
                    break;
                case MTProviders.BEGLOBAL:
                    mWrappers.Add(new BeGlobalMT());
                    break;
                case MTProviders.MYMEMORY:
                    mWrappers.Add(new MyMemoryMT());
                    break;
            }
        }
    }
}
