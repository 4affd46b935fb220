/*
 * Maps a Definition entity: text content with an optional source, tied to at most one Language and
 * one Concept. Each tie appears twice: as a raw nullable id (language_id, concept_id) and as a
 * navigation property whose value lives in the relationship manager. The setters shown here do not
 * copy values between the two forms. Language and LanguageReference share FK_Definition_0 with
 * Language.Definitions, while Concept and ConceptReference use FK_Definition_1. ToString reads
 * through the Language navigation property, so its output depends on whether that reference is
 * loaded.
 */
using System;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel
{
    [DataContract(IsReference = true), Serializable, EdmEntityType(NamespaceName="TemplateModel", Name="Definition")]
    public class Definition : EntityObject
    {
        /// <summary>
        /// Falls back to the word default when no Language is linked or loaded. A Definition with
        /// Language code de and Content Haus prints Definition (de): Haus, and a null Content
        /// prints nothing after the colon.
        /// </summary>
        public override string ToString()
        {
            string languageCode = (Language == null) ? "default" : Language.Code;
            return string.Format("Definition ({0}): {1}", languageCode, Content);
        }

        /// <summary>
        /// Only the key is required; content, source and both links start empty.
        /// </summary>
        public static Definition CreateDefinition(long id)
        {
            return new Definition { id = id };
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        public long id
        {
            get
            {
                return this._id;
            }
            set
            {
                if (this._id != value)
                {
                    this.ReportPropertyChanging("id");
                    this._id = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("id");
                }
            }
        }
        private long _id;

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public string Content
        {
            get
            {
                return this._Content;
            }
            set
            {
                // These are nullable strings: SetValidValue with true accepts null, and every
                // assignment reports a change even when the text is the same.
                this.ReportPropertyChanging("Content");
                this._Content = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Content");
            }
        }
        private string _Content;

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public string Source
        {
            get
            {
                return this._Source;
            }
            set
            {
                this.ReportPropertyChanging("Source");
                this._Source = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Source");
            }
        }
        private string _Source;

        /// <summary>
        /// This is a plain column value. Setting it does not change what the Language property
        /// returns, because that property is read from the relationship manager.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public long? language_id
        {
            get
            {
                return this._language_id;
            }
            set
            {
                this.ReportPropertyChanging("language_id");
                this._language_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("language_id");
            }
        }
        private long? _language_id;

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public long? concept_id
        {
            get
            {
                return this._concept_id;
            }
            set
            {
                this.ReportPropertyChanging("concept_id");
                this._concept_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("concept_id");
            }
        }
        private long? _concept_id;

        [DataMember, SoapIgnore, XmlIgnore, EdmRelationshipNavigationProperty("TemplateModel", "FK_Definition_1", "Concept")]
        public Concept Concept
        {
            get
            {
                // Value is null when no concept is linked or the relationship has not been loaded.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Concept>("TemplateModel.FK_Definition_1", "Concept").Value;
            }
            // Assigning null through Value removes the link to the current concept.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Concept>("TemplateModel.FK_Definition_1", "Concept").Value = value;
            }
        }

        /// <summary>
        /// Browsable(false) hides the reference from designer property grids. The reference lets
        /// callers load the concept or read its EntityKey without touching the Concept value
        /// itself.
        /// </summary>
        [Browsable(false), DataMember]
        public EntityReference<Concept> ConceptReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Concept>("TemplateModel.FK_Definition_1", "Concept");
            }
            set
            {
                // Null is ignored here, unlike in the Concept setter, so this property cannot
                // unlink a concept.
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Concept>("TemplateModel.FK_Definition_1", "Concept", value);
                }
            }
        }

        [XmlIgnore, SoapIgnore, EdmRelationshipNavigationProperty("TemplateModel", "FK_Definition_0", "Language"), DataMember]
        public Language Language
        {
            get
            {
                // Follows the same pattern as Concept, but on FK_Definition_0; ToString relies on
                // this returning null when nothing is linked.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Language>("TemplateModel.FK_Definition_0", "Language").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Language>("TemplateModel.FK_Definition_0", "Language").Value = value;
            }
        }

        [Browsable(false), DataMember]
        public EntityReference<Language> LanguageReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Language>("TemplateModel.FK_Definition_0", "Language");
            }
            set
            {
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Language>("TemplateModel.FK_Definition_0", "Language", value);
                }
            }
        }
    }
}
