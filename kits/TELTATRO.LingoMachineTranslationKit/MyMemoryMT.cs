/*
 * Fetches translations from the MyMemory web service. The key and user are read lazily from shared
 * registry settings, or are set and persisted through the setters. MTString builds a GET query,
 * reads the JSON reply into MyMemoryResult and flattens it into a list of translated strings.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization.Json;
using System.Web;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoMachineTranslationKit
{
    public class MyMemoryMT : MTWrapper
    {
        private string mMTKey;
        private string mMTUser;

        public override string MTKey
        {
            get
            {
                // An empty value counts as unset, so an empty stored setting is looked up again on
                // every access.
                if (String.IsNullOrEmpty(mMTKey))
                {
                    mMTKey = Registry.Shared.GetString("MT/MyMemory", "");
                }
                return mMTKey;
            }
        }

        public override string MTUser
        {
            get
            {
                if (String.IsNullOrEmpty(mMTUser))
                {
                    mMTUser = Registry.Shared.GetString("MT/MyMemoryUser", "");
                }
                return mMTUser;
            }
        }

        /// <summary>
        /// Persists to the registry, then caches so later MTUser reads skip the lookup.
        /// </summary>
        public override void SetMTUser(string mtUser)
        {
            Registry.Shared.SetAttribute("MT/MyMemoryUser", mtUser);
            mMTUser = mtUser;
        }

        public override void SetMTKey(string mtKey)
        {
            Registry.Shared.SetAttribute("MT/MyMemory", mtKey);
            mMTKey = mtKey;
        }

        public override List<string> MTString(string source, string sourceLang, string targetLang)
        {
            // Trimming the trailing slash before appending "/get?" prevents a doubled slash,
            // whether or not the configured base ends in one.
            StringBuilder query = new StringBuilder(Registry.Shared.GetString("MT/MyMemoryUrl", "https://api.mymemory.translated.net/").TrimEnd('/') + "/get?");
            query.Append("q=" + HttpUtility.UrlEncode(source));
            query.Append("&langpair=" + LanguageCode(sourceLang) + "|" + LanguageCode(targetLang));

            // Credentials are added only when a user is set; the key is then sent even if it is
            // empty.
            if (!String.IsNullOrEmpty(MTUser)) 
            {
                query.Append("&user=" + HttpUtility.UrlEncode(MTUser));
                query.Append("&key=" + HttpUtility.UrlEncode(MTKey));
            }
            
            HttpWebRequest request = HttpWebRequest.Create(query.ToString())as HttpWebRequest;
            
            using (HttpWebResponse response = request.GetResponse()as HttpWebResponse)
            {
                if (response.StatusCode != HttpStatusCode.OK)
                    throw new Exception(
                        String.Format(
                        "Server error (HTTP {0}: {1}).",
                        response.StatusCode,
                        response.StatusDescription));
              
                DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer(typeof(MyMemoryResult ));
                MyMemoryResult result = jsonSerializer.ReadObject(response.GetResponseStream()) as MyMemoryResult;

                // A reply without responseData text yields null rather than an empty list.
                if (result.Data != null && result.Data.TranslatedText != null)
                {
                    // With no matches array, the single main translation is returned. Otherwise
                    // only the matches' translations are returned, in order, so three matches give
                    // three strings and an empty array gives an empty list.
                    if (result.Matches == null)
                        return new List<string> { result.Data.TranslatedText };
                    List<string> results = new List<string>();
                    for (int i = 0; i < result.Matches.Count; i++) 
                    {
                        results.Add(result.Matches[i].TranslatedText);
                    }
                    return results;
                }
                else 
                {
                    return null;
                }
            }
        }

        public override string MTProviderName()
        {
            return MTProviders.MYMEMORY.ToString();
        }

    }
}
