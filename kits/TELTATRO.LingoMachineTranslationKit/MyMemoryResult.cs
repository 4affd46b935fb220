/*
 * Data contracts that DataContractJsonSerializer fills from a MyMemory JSON reply, each DataMember
 * name matching a JSON field. MyMemoryMT reads only the main translatedText and each match's
 * translation, and every match field is held as a string.
 */
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Web;
using TELTATRO.CoreKit;

using System.Runtime.Serialization;

namespace TELTATRO.LingoMachineTranslationKit
{
    [DataContract]
    internal class MyMemoryResult
    {
        [DataMember(Name = "responseData")]
        public MyMemoryResponseData Data { get; set; }

        [DataMember(Name = "responseDetails")]
        public string ResponseDetails { get; set; }

        [DataMember(Name = "responseStatus")]
        public string ResponseStatus { get; set; }

        /// <summary>
        /// Left null when the reply has no matches field, which MyMemoryMT takes as the cue to
        /// return only the main translation.
        /// </summary>
        [DataMember(Name = "matches")]
        public List<MyMemoryMatch> Matches { get; set; }
    }

    [DataContract]
    internal class MyMemoryResponseData
    {
        [DataMember(Name = "translatedText")]
        public string TranslatedText { get; set; }
    }

    [DataContract]
    internal class MyMemoryMatch
    {
        /// <summary>
        /// Property names here differ from the JSON names. The mapping follows the DataMember
        /// names, so this property holds the match id and the next one holds its segment.
        /// </summary>
        [DataMember(Name = "id")]
        public string ResponseDetails { get; set; }

        [DataMember(Name = "segment")]
        public string ResponseStatus { get; set; }

        [DataMember(Name = "translation")]
        public string TranslatedText { get; set; }

        [DataMember(Name = "quality")]
        public string Quality { get; set; }

        [DataMember(Name = "reference")]
        public string Reference { get; set; }

        [DataMember(Name = "usage-count")]
        public string Usage { get; set; }

        [DataMember(Name = "subject")]
        public string Subject { get; set; }

        [DataMember(Name = "created-by")]
        public string Creator { get; set; }

        [DataMember(Name = "last-updated-by")]
        public string UpdatedBy { get; set; }

        [DataMember(Name = "create-date")]
        public string CreatedDate { get; set; }

        [DataMember(Name = "last-update-date")]
        public string UpdateDate { get; set; }

        [DataMember(Name = "match")]
        public string Match { get; set; }
    }
}
