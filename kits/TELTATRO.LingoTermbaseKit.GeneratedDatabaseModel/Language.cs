/*
 * Maps a Language entity: a long key, a required Code, an optional Name, and two collections of
 * entities that reference it. Definitions is this entity's end of FK_Definition_0, whose other end
 * is Definition.Language. Adding a definition here and setting that definition's Language
 * therefore describe the same link. Terms is this entity's end of FK_Term_7.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel
{
    [DataContract(IsReference = true), Serializable, EdmEntityType(NamespaceName="TemplateModel", Name="Language")]
    public class Language : EntityObject
    {
        /// <summary>
        /// Prints the code first, then the name; a language with code de and no name prints de:
        /// with nothing after the colon.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: {1}", Code, Name);
        }

        /// <summary>
        /// The factory takes the code because it is required. Because id is set first, a null code
        /// throws only after the key has been assigned.
        /// </summary>
        public static Language CreateLanguage(long id, string code)
        {
            return new Language { id = id, Code = code };
        }

        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false), DataMember]
        public long id
        {
            get
            {
                return this._id;
            }
            set
            {
                // Skips change notifications when the key is unchanged.
                if (this._id != value)
                {
                    this.ReportPropertyChanging("id");
                    this._id = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("id");
                }
            }
        }
        private long _id;

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false), DataMember]
        public string Code
        {
            get
            {
                return this._Code;
            }
            set
            {
                this.ReportPropertyChanging("Code");
                // False makes a null value throw an exception, matching IsNullable=false on the
                // attribute.
                this._Code = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Code");
            }
        }
        private string _Code;

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                // Name accepts null and reports every assignment, even one that leaves the value
                // unchanged.
                this.ReportPropertyChanging("Name");
                this._Name = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Name");
            }
        }
        private string _Name;

        [DataMember, EdmRelationshipNavigationProperty("TemplateModel", "FK_Definition_0", "Definition"), SoapIgnore, XmlIgnore]
        public EntityCollection<Definition> Definitions
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Definition>("TemplateModel.FK_Definition_0", "Definition");
            }
            set
            {
                // Null is ignored; only a non-null collection is handed to the relationship
                // manager.
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Definition>("TemplateModel.FK_Definition_0", "Definition", value);
                }
            }
        }

        /// <summary>
        /// Holds the Terms linked through FK_Term_7; the collection is excluded from XML
        /// serialization but kept for data contracts.
        /// </summary>
        [EdmRelationshipNavigationProperty("TemplateModel", "FK_Term_7", "Term"), XmlIgnore, DataMember, SoapIgnore]
        public EntityCollection<Term> Terms
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Term>("TemplateModel.FK_Term_7", "Term");
            }
            set
            {
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Term>("TemplateModel.FK_Term_7", "Term", value);
                }
            }
        }
    }
}
