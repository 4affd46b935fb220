/*
 * Maps an ExternalReference entity: three optional strings describing a link (TermType, Target,
 * DisplayText) and three collections of entities that point to it. Two of the collections hold
 * Concept entities through separate associations, FK_Concept_0 and FK_Concept_4. A given concept
 * can therefore appear in either, both or neither, depending on which relationship links it, and
 * Terms uses FK_Term_9. All navigation data is held by the Entity Framework relationship manager,
 * not by fields of this class.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel
{
    [DataContract(IsReference = true), Serializable, EdmEntityType(NamespaceName="TemplateModel", Name="ExternalReference")]
    public class ExternalReference : EntityObject
    {
        /// <summary>
        /// Formats the type, the text and then the target in parentheses, and null parts become
        /// empty. For example, TermType url, DisplayText Home and a null Target give url: Home ().
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: {1} ({2})", TermType, DisplayText, Target);
        }

        /// <summary>
        /// Only the key is set; all three strings start null.
        /// </summary>
        public static ExternalReference CreateExternalReference(long id)
        {
            return new ExternalReference { id = id };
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
                // The guard skips notifications for an unchanged key, unlike the string setters
                // below, which report every assignment.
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
        public string TermType
        {
            get
            {
                return this._TermType;
            }
            set
            {
                this.ReportPropertyChanging("TermType");
                this._TermType = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("TermType");
            }
        }
        private string _TermType;

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public string Target
        {
            get
            {
                return this._Target;
            }
            set
            {
                this.ReportPropertyChanging("Target");
                this._Target = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Target");
            }
        }
        private string _Target;

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public string DisplayText
        {
            get
            {
                return this._DisplayText;
            }
            set
            {
                this.ReportPropertyChanging("DisplayText");
                this._DisplayText = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("DisplayText");
            }
        }
        private string _DisplayText;

        /// <summary>
        /// This is this entity's end of FK_Concept_0; adding a concept here links it through that
        /// association only, not through Concepts1.
        /// </summary>
        [SoapIgnore, XmlIgnore, DataMember, EdmRelationshipNavigationProperty("TemplateModel", "FK_Concept_0", "Concept")]
        public EntityCollection<Concept> Concepts
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Concept>("TemplateModel.FK_Concept_0", "Concept");
            }
            set
            {
                // Null is ignored, so assigning null leaves the current collection untouched.
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Concept>("TemplateModel.FK_Concept_0", "Concept", value);
                }
            }
        }

        /// <summary>
        /// A second Concept collection, for FK_Concept_4; it is independent of Concepts even though
        /// both hold the same entity type.
        /// </summary>
        [SoapIgnore, XmlIgnore, EdmRelationshipNavigationProperty("TemplateModel", "FK_Concept_4", "Concept"), DataMember]
        public EntityCollection<Concept> Concepts1
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Concept>("TemplateModel.FK_Concept_4", "Concept");
            }
            set
            {
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Concept>("TemplateModel.FK_Concept_4", "Concept", value);
                }
            }
        }

        /// <summary>
        /// XmlIgnore and SoapIgnore drop this collection from XML output. DataMember keeps it in
        /// data-contract serialization, where IsReference on the class lets cycles back to this
        /// object be written.
        /// </summary>
        [XmlIgnore, EdmRelationshipNavigationProperty("TemplateModel", "FK_Term_9", "Term"), DataMember, SoapIgnore]
        public EntityCollection<Term> Terms
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Term>("TemplateModel.FK_Term_9", "Term");
            }
            set
            {
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Term>("TemplateModel.FK_Term_9", "Term", value);
                }
            }
        }
    }
}
