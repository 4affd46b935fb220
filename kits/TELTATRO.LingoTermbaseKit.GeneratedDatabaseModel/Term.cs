/*
 * Maps one row of the Term entity in the TemplateModel conceptual model onto an Entity Framework
 * ObjectContext entity: a phrase in one language, plus nullable lookup ids, dates and free-text
 * fields. Each scalar property wraps a private field and wraps its assignment in
 * ReportPropertyChanging and ReportPropertyChanged, so the object context can track the edit. Each
 * navigation property reads or writes through the entity's RelationshipManager, using an
 * association name and a target role string that must match the model metadata. DataContract
 * serialization carries the navigation data and keeps object references, while the XML and SOAP
 * serializers skip it.
 */
using System;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel
{
    /// <summary>
    /// IsReference=true makes DataContractSerializer write each object once and refer back to it by
    /// id. This matters because terms and concepts point at each other, and a Term can point at
    /// another Term through ReferenceTerm, so a plain tree serialization would loop or duplicate
    /// objects.
    /// </summary>
    [Serializable]
    [DataContract(IsReference=true)]
    [EdmEntityType(NamespaceName="TemplateModel", Name="Term")]
    public class Term : EntityObject, IUserHolder
    {
        /// <summary>
        /// IsNew has no EdmScalarProperty or DataMember attribute. It is therefore not mapped to a
        /// column, not change-tracked, and dropped by DataContract serialization. A deserialized or
        /// freshly created Term reads false until code sets it.
        /// </summary>
        public bool IsNew { get; set; }
        /// <summary>
        /// Puts the language name first and the phrase second. For example, Phrase "house" with a
        /// Language named "English" gives "[English: house]". It reads Language.Name directly, so
        /// the Language reference must be loaded or assigned before this is called.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[{1}: {0}]", Phrase, Language.Name);
        }
        /// <summary>
        /// Factory that fills only the three properties the model declares non-nullable; every
        /// other scalar stays at its default and no navigation is set. For example, CreateTerm(0,
        /// 3, "house") yields id 0, language_id 3 and Phrase "house". A null phrase fails inside
        /// the Phrase setter instead of producing a Term.
        /// </summary>
        public static Term CreateTerm(long id, long language_id, string phrase)
        {
            // A newly constructed EntityObject is Detached; nothing here adds it to a context, so
            // the caller must do that before it can be saved.
            Term term = new Term();
            // The values go through the property setters rather than the fields, so the same
            // change reports and null checks apply as for any later edit.
            term.id = id;
            term.language_id = language_id;
            term.Phrase = phrase;
            return term;
        }
        /// <summary>
        /// Backing field for the entity key; the context identifies the tracked object by this
        /// value.
        /// </summary>
        private long _id;
        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public long id 
        {
            get
            {
                return _id;
            }
            set
            {
                // Only the key setter compares before reporting. Assigning the value it already
                // holds is a no-op, so re-setting the current key is harmless. A different value
                // still goes through the change reports, which an ObjectContext rejects for an
                // entity it already tracks.
                if (_id != value)
                {
                    this.ReportPropertyChanging("id");
                    // For a value type, SetValidValue passes the value through unchanged; the call
                    // keeps every setter in the same shape.
                    this._id = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("id");
                }
            }
        }
        private long _language_id;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public long language_id 
        {
            get
            {
                return _language_id;
            }
            set
            {
                // Unlike id, this setter and every later scalar setter report a change on each
                // assignment, so writing the same value again still passes through the
                // change-tracking calls. language_id is the only non-nullable numeric column apart
                // from id, so it holds 0 until something sets it.
                this.ReportPropertyChanging("language_id");
                this._language_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("language_id");
            }
        }
        /// <summary>
        /// This is the first of the nullable id columns. Nothing in this class copies between these
        /// scalars and the navigation properties further down, so read or set whichever one the
        /// calling code actually relies on.
        /// </summary>
        private Nullable<long> _part_of_speech_id;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<long> part_of_speech_id 
        {
            get
            {
                return _part_of_speech_id;
            }
            set
            {
                this.ReportPropertyChanging("part_of_speech_id");
                this._part_of_speech_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("part_of_speech_id");
            }
        }
        private Nullable<long> _gender_id;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<long> gender_id 
        {
            get
            {
                return _gender_id;
            }
            set
            {
                this.ReportPropertyChanging("gender_id");
                this._gender_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("gender_id");
            }
        }
        private Nullable<long> _creator_id;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<long> creator_id 
        {
            get
            {
                return _creator_id;
            }
            set
            {
                this.ReportPropertyChanging("creator_id");
                this._creator_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("creator_id");
            }
        }
        /// <summary>
        /// Nullable, so a Term may have no creation time; the setter stores whatever it is given
        /// and does not stamp the current time.
        /// </summary>
        private Nullable<System.DateTime> _CreationDate;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<System.DateTime> CreationDate 
        {
            get
            {
                return _CreationDate;
            }
            set
            {
                this.ReportPropertyChanging("CreationDate");
                this._CreationDate = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("CreationDate");
            }
        }
        private Nullable<long> _editor_id;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<long> editor_id 
        {
            get
            {
                return _editor_id;
            }
            set
            {
                this.ReportPropertyChanging("editor_id");
                this._editor_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("editor_id");
            }
        }
        /// <summary>
        /// Like CreationDate, it stays null unless a caller assigns it; the setter does not fill in
        /// a time on its own.
        /// </summary>
        private Nullable<System.DateTime> _EditDate;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<System.DateTime> EditDate 
        {
            get
            {
                return _EditDate;
            }
            set
            {
                this.ReportPropertyChanging("EditDate");
                this._EditDate = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("EditDate");
            }
        }
        private Nullable<long> _type_id;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<long> type_id 
        {
            get
            {
                return _type_id;
            }
            set
            {
                this.ReportPropertyChanging("type_id");
                this._type_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("type_id");
            }
        }
        private Nullable<long> _usage_id;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<long> usage_id 
        {
            get
            {
                return _usage_id;
            }
            set
            {
                this.ReportPropertyChanging("usage_id");
                this._usage_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("usage_id");
            }
        }
        private Nullable<long> _reference_id;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<long> reference_id 
        {
            get
            {
                return _reference_id;
            }
            set
            {
                this.ReportPropertyChanging("reference_id");
                this._reference_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("reference_id");
            }
        }
        private Nullable<long> _xref_id;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<long> xref_id 
        {
            get
            {
                return _xref_id;
            }
            set
            {
                this.ReportPropertyChanging("xref_id");
                this._xref_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("xref_id");
            }
        }
        /// <summary>
        /// Phrase is the only string column the model marks non-nullable; both ToString and
        /// CreateTerm depend on it.
        /// </summary>
        private string _Phrase;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string Phrase 
        {
            get
            {
                return _Phrase;
            }
            set
            {
                this.ReportPropertyChanging("Phrase");
                // The false argument makes SetValidValue reject null with a ConstraintException.
                // An empty string is still accepted. Because ReportPropertyChanging has already
                // run, a failed null assignment leaves the old field value in place after the
                // changing notification was sent.
                this._Phrase = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Phrase");
            }
        }
        private string _Context;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string Context 
        {
            get
            {
                return _Context;
            }
            set
            {
                this.ReportPropertyChanging("Context");
                // Passing true here, as Geography and Source also do, lets null through, matching
                // IsNullable=true on the attribute.
                this._Context = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Context");
            }
        }
        /// <summary>
        /// Plain scalar, separate from the ReferenceConcept navigation property, which goes through
        /// the FK_Term_3 association instead.
        /// </summary>
        private Nullable<long> _reference_concept_id;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<long> reference_concept_id 
        {
            get
            {
                return _reference_concept_id;
            }
            set
            {
                this.ReportPropertyChanging("reference_concept_id");
                this._reference_concept_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("reference_concept_id");
            }
        }
        private string _Geography;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string Geography 
        {
            get
            {
                return _Geography;
            }
            set
            {
                this.ReportPropertyChanging("Geography");
                this._Geography = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Geography");
            }
        }
        private Nullable<long> _location_id;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<long> location_id 
        {
            get
            {
                return _location_id;
            }
            set
            {
                this.ReportPropertyChanging("location_id");
                this._location_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("location_id");
            }
        }
        private string _Source;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string Source 
        {
            get
            {
                return _Source;
            }
            set
            {
                this.ReportPropertyChanging("Source");
                this._Source = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Source");
            }
        }
        private Nullable<long> _customer_id;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<long> customer_id 
        {
            get
            {
                return _customer_id;
            }
            set
            {
                this.ReportPropertyChanging("customer_id");
                this._customer_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("customer_id");
            }
        }
        private Nullable<long> _project_id;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<long> project_id 
        {
            get
            {
                return _project_id;
            }
            set
            {
                this.ReportPropertyChanging("project_id");
                this._project_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("project_id");
            }
        }
        /// <summary>
        /// Collection of Concept entities on the Concept end of FK_Concept_2. ConceptTerms and
        /// ReferenceConcept use other associations, so a Concept found through this collection is
        /// not implied to be in either of them.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationProperty("TemplateModel", "FK_Concept_2", "Concept")]
        public EntityCollection<Concept> Concepts
        {
            get
            {
                // The association and role strings must match the
                // EdmRelationshipNavigationProperty attribute above and the model metadata; a
                // mismatch only surfaces at run time when the RelationshipManager looks them up.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Concept>("TemplateModel.FK_Concept_2", "Concept");
            }
            set
            {
                // Assigning null is ignored, so the existing related collection stays in place. A
                // non-null collection, such as one rebuilt by the deserializer, is attached
                // through InitializeRelatedCollection.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Concept>("TemplateModel.FK_Concept_2", "Concept", value);
                }
            }
        }
        /// <summary>
        /// ReferenceConcept exposes the single Concept on FK_Term_3 as the entity itself.
        /// ReferenceConceptReference below is the EntityReference for the same end and offers Load
        /// and EntityKey.
        /// </summary>
        [DataMember()]
        [EdmRelationshipNavigationProperty("TemplateModel", "FK_Term_3", "Concept")]
        [XmlIgnore()]
        [SoapIgnore()]
        public Concept ReferenceConcept
        {
            get
            {
                // Value is null when no Concept is related or the reference has not been loaded
                // yet.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Concept>("TemplateModel.FK_Term_3", "Concept").Value;
            }
            // Setting Value changes the relationship; assigning null removes it rather than being
            // ignored as in the Reference setter.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Concept>("TemplateModel.FK_Term_3", "Concept").Value = value;
            }
        }
        /// <summary>
        /// Browsable(false) keeps the raw EntityReference out of property grids and designers.
        /// DataMember still serializes it, so the related key survives a DataContract round trip.
        /// </summary>
        [DataMember()]
        [Browsable(false)]
        public EntityReference<Concept> ReferenceConceptReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Concept>("TemplateModel.FK_Term_3", "Concept");
            }
            set
            {
                // As with the collection setters, null is ignored. A non-null reference object is
                // attached through InitializeRelatedReference instead of replacing the related
                // entity.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Concept>("TemplateModel.FK_Term_3", "Concept", value);
                }
            }
        }
        /// <summary>
        /// Customer follows the same pattern as ReferenceConcept, an entity property plus a hidden
        /// EntityReference twin, both bound to FK_Term_11.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationProperty("TemplateModel", "FK_Term_11", "Customer")]
        public Customer Customer
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Customer>("TemplateModel.FK_Term_11", "Customer").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Customer>("TemplateModel.FK_Term_11", "Customer").Value = value;
            }
        }
        [DataMember()]
        [Browsable(false)]
        public EntityReference<Customer> CustomerReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Customer>("TemplateModel.FK_Term_11", "Customer");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Customer>("TemplateModel.FK_Term_11", "Customer", value);
                }
            }
        }
        /// <summary>
        /// ExternalReference is bound to FK_Term_9. Its twin is named ExternalReferenceReference
        /// because the twins are named by appending Reference to the navigation property name.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationProperty("TemplateModel", "FK_Term_9", "ExternalReference")]
        public ExternalReference ExternalReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ExternalReference>("TemplateModel.FK_Term_9", "ExternalReference").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ExternalReference>("TemplateModel.FK_Term_9", "ExternalReference").Value = value;
            }
        }
        [DataMember()]
        [Browsable(false)]
        public EntityReference<ExternalReference> ExternalReferenceReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ExternalReference>("TemplateModel.FK_Term_9", "ExternalReference");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<ExternalReference>("TemplateModel.FK_Term_9", "ExternalReference", value);
                }
            }
        }
        /// <summary>
        /// Gender is bound to FK_Term_8. The association numbers do not follow declaration order,
        /// so find a relationship by its string rather than by its position in the class.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationProperty("TemplateModel", "FK_Term_8", "Gender")]
        public Gender Gender
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Gender>("TemplateModel.FK_Term_8", "Gender").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Gender>("TemplateModel.FK_Term_8", "Gender").Value = value;
            }
        }
        [DataMember()]
        [Browsable(false)]
        public EntityReference<Gender> GenderReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Gender>("TemplateModel.FK_Term_8", "Gender");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Gender>("TemplateModel.FK_Term_8", "Gender", value);
                }
            }
        }
        /// <summary>
        /// Language is bound to FK_Term_7 and is the navigation property that ToString depends on.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationProperty("TemplateModel", "FK_Term_7", "Language")]
        public Language Language
        {
            get
            {
                // Returns null until the Language is loaded or assigned; ToString reads Name from
                // this value without checking.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Language>("TemplateModel.FK_Term_7", "Language").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Language>("TemplateModel.FK_Term_7", "Language").Value = value;
            }
        }
        [DataMember()]
        [Browsable(false)]
        public EntityReference<Language> LanguageReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Language>("TemplateModel.FK_Term_7", "Language");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Language>("TemplateModel.FK_Term_7", "Language", value);
                }
            }
        }
        /// <summary>
        /// Location is bound to FK_Term_6, with the same entity-plus-EntityReference pair as the
        /// properties above.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationProperty("TemplateModel", "FK_Term_6", "Location")]
        public Location Location
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Location>("TemplateModel.FK_Term_6", "Location").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Location>("TemplateModel.FK_Term_6", "Location").Value = value;
            }
        }
        [DataMember()]
        [Browsable(false)]
        public EntityReference<Location> LocationReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Location>("TemplateModel.FK_Term_6", "Location");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Location>("TemplateModel.FK_Term_6", "Location", value);
                }
            }
        }
        /// <summary>
        /// PartOfSpeech is bound to FK_Term_5; the property and its type share a name, as several
        /// others here do.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationProperty("TemplateModel", "FK_Term_5", "PartOfSpeech")]
        public PartOfSpeech PartOfSpeech
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<PartOfSpeech>("TemplateModel.FK_Term_5", "PartOfSpeech").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<PartOfSpeech>("TemplateModel.FK_Term_5", "PartOfSpeech").Value = value;
            }
        }
        [DataMember()]
        [Browsable(false)]
        public EntityReference<PartOfSpeech> PartOfSpeechReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<PartOfSpeech>("TemplateModel.FK_Term_5", "PartOfSpeech");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<PartOfSpeech>("TemplateModel.FK_Term_5", "PartOfSpeech", value);
                }
            }
        }
        /// <summary>
        /// Project is bound to FK_Term_4.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationProperty("TemplateModel", "FK_Term_4", "Project")]
        public Project Project
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Project>("TemplateModel.FK_Term_4", "Project").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Project>("TemplateModel.FK_Term_4", "Project").Value = value;
            }
        }
        [DataMember()]
        [Browsable(false)]
        public EntityReference<Project> ProjectReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Project>("TemplateModel.FK_Term_4", "Project");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Project>("TemplateModel.FK_Term_4", "Project", value);
                }
            }
        }
        /// <summary>
        /// Usage is bound to FK_Term_0.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationProperty("TemplateModel", "FK_Term_0", "Usage")]
        public Usage Usage
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Usage>("TemplateModel.FK_Term_0", "Usage").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Usage>("TemplateModel.FK_Term_0", "Usage").Value = value;
            }
        }
        [DataMember()]
        [Browsable(false)]
        public EntityReference<Usage> UsageReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Usage>("TemplateModel.FK_Term_0", "Usage");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Usage>("TemplateModel.FK_Term_0", "Usage", value);
                }
            }
        }
        /// <summary>
        /// TermType is bound to FK_Term_1; the navigation property takes the type's name, while the
        /// scalar column beside it is called type_id.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationProperty("TemplateModel", "FK_Term_1", "TermType")]
        public TermType TermType
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<TermType>("TemplateModel.FK_Term_1", "TermType").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<TermType>("TemplateModel.FK_Term_1", "TermType").Value = value;
            }
        }
        [DataMember()]
        [Browsable(false)]
        public EntityReference<TermType> TermTypeReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<TermType>("TemplateModel.FK_Term_1", "TermType");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<TermType>("TemplateModel.FK_Term_1", "TermType", value);
                }
            }
        }
        /// <summary>
        /// Editor and Creator both point to User and both name the target role "User". Only the
        /// association name tells them apart: FK_Term_10 for Editor and FK_Term_12 for Creator.
        /// Swapping the strings in any getter or setter would silently exchange the two users.
        /// </summary>
        [DataMember()]
        [XmlIgnore()]
        [SoapIgnore()]
        [EdmRelationshipNavigationProperty("TemplateModel", "FK_Term_10", "User")]
        public User Editor
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<User>("TemplateModel.FK_Term_10", "User").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<User>("TemplateModel.FK_Term_10", "User").Value = value;
            }
        }
        [DataMember()]
        [Browsable(false)]
        public EntityReference<User> EditorReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<User>("TemplateModel.FK_Term_10", "User");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<User>("TemplateModel.FK_Term_10", "User", value);
                }
            }
        }
        /// <summary>
        /// Creator uses FK_Term_12 in its getter, its setter and CreatorReference; keep all three
        /// in step.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationProperty("TemplateModel", "FK_Term_12", "User")]
        public User Creator
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<User>("TemplateModel.FK_Term_12", "User").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<User>("TemplateModel.FK_Term_12", "User").Value = value;
            }
        }
        [DataMember()]
        [Browsable(false)]
        public EntityReference<User> CreatorReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<User>("TemplateModel.FK_Term_12", "User");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<User>("TemplateModel.FK_Term_12", "User", value);
                }
            }
        }
        /// <summary>
        /// FK_Term_2 relates Term to Term. From this side, ReferenceTerms reads the "Term1" end and
        /// ReferenceTerm reads the "Term" end of the same association. So if A.ReferenceTerm is set
        /// to B, Entity Framework relationship fix-up puts A into B.ReferenceTerms.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationProperty("TemplateModel", "FK_Term_2", "Term1")]
        public EntityCollection<Term> ReferenceTerms
        {
            get
            {
                // The many end of the self-association, so this collection holds the terms whose
                // ReferenceTerm is this term.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Term>("TemplateModel.FK_Term_2", "Term1");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Term>("TemplateModel.FK_Term_2", "Term1", value);
                }
            }
        }
        /// <summary>
        /// ReferenceTerm is the single end of FK_Term_2. Both ends are DataMembers, and IsReference
        /// on the class is what keeps DataContract serialization from looping over them.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationProperty("TemplateModel", "FK_Term_2", "Term")]
        public Term ReferenceTerm
        {
            get
            {
                // Null when this term refers to no other term or the reference has not been
                // loaded.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Term>("TemplateModel.FK_Term_2", "Term").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Term>("TemplateModel.FK_Term_2", "Term").Value = value;
            }
        }
        [DataMember()]
        [Browsable(false)]
        public EntityReference<Term> ReferenceTermReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Term>("TemplateModel.FK_Term_2", "Term");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Term>("TemplateModel.FK_Term_2", "Term", value);
                }
            }
        }
        /// <summary>
        /// ConceptTerms uses the ConceptTerm association rather than a numbered FK_ one. Both it
        /// and Concepts return Concept collections, so choose between them by association, not by
        /// element type.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationProperty("TemplateModel", "ConceptTerm", "Concept")]
        public EntityCollection<Concept> ConceptTerms
        {
            get
            {
                // Same role name "Concept" as in Concepts; only the association string
                // distinguishes the two collections.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Concept>("TemplateModel.ConceptTerm", "Concept");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Concept>("TemplateModel.ConceptTerm", "Concept", value);
                }
            }
        }
    }
}
