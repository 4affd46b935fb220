/*
 * Maps a PartOfSpeech lookup entity with the same shape as Gender: a required Name and Code, a
 * long key, and the collection of entities linked through FK_Term_5. The factory sets all required
 * values, so a newly built instance passes the non-null checks.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel
{
    [DataContract(IsReference = true), Serializable, EdmEntityType(NamespaceName="TemplateModel", Name="PartOfSpeech")]
    public class PartOfSpeech : EntityObject
    {
        public override string ToString()
        {
            // Prints the code and the name separated by a colon, for example n: noun.
            return string.Format("{0}: {1}", Code, Name);
        }

        public static PartOfSpeech CreatePartOfSpeech(string name, string code, long id)
        {
            // Name is assigned first, so a null name throws before Code and id are touched.
            return new PartOfSpeech { Name = name, Code = code, id = id };
        }

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false), DataMember]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                this.ReportPropertyChanging("Name");
                // SetValidValue with false throws on null, so this setter can never store a null
                // Name.
                this._Name = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Name");
            }
        }
        private string _Name;

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public string Code
        {
            get
            {
                return this._Code;
            }
            set
            {
                this.ReportPropertyChanging("Code");
                // Applies the same null check as Name; an empty code is still accepted.
                this._Code = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Code");
            }
        }
        private string _Code;

        [DataMember, EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        public long id
        {
            get
            {
                return this._id;
            }
            set
            {
                // Only a different key value raises change notifications.
                if (this._id != value)
                {
                    this.ReportPropertyChanging("id");
                    this._id = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("id");
                }
            }
        }
        private long _id;

        /// <summary>
        /// Holds the Terms of FK_Term_5; the collection is kept out of XML and SOAP serialization
        /// but included in data-contract output.
        /// </summary>
        [DataMember, SoapIgnore, XmlIgnore, EdmRelationshipNavigationProperty("TemplateModel", "FK_Term_5", "Term")]
        public EntityCollection<Term> Terms
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Term>("TemplateModel.FK_Term_5", "Term");
            }
            set
            {
                // A null assignment is ignored rather than clearing the collection.
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Term>("TemplateModel.FK_Term_5", "Term", value);
                }
            }
        }
    }
}
