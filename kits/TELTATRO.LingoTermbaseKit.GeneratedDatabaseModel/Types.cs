/*
 * Entity Framework entity classes for the TemplateModel conceptual model: Location and TermType,
 * each a keyed record with a required Code, an optional Name and a collection of related Term
 * entities. A static factory fills only the non-nullable members. Each scalar setter wraps its
 * assignment in change-tracking notifications, so an attached ObjectContext sees the edit. The
 * Terms collections are not stored in fields; they are read from the entity's RelationshipManager
 * by relationship name.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel
{
    #region Entities
    /// <summary>
    /// IsReference=true makes the DataContractSerializer keep object identity, so the Location and
    /// Terms back-references serialize without looping.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="TemplateModel", Name="Location")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Location : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Location object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="code">Initial value of the Code property.</param>
        public static Location CreateLocation(global::System.Int64 id, global::System.String code)
        {
            // Only id and Code are set, because they are the members marked non-nullable; Name
            // stays null until assigned.
            Location location = new Location();
            // Going through the setters rather than the fields means change notifications and
            // validation also run here.
            location.id = id;
            location.Code = code;
            return location;
        }

        #endregion
        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 id
        {
            get
            {
                return _id;
            }
            set
            {
                // The equality check makes assigning the current key a no-op, so no change is
                // reported to the tracker.
                if (_id != value)
                {
                    // Changing must come before the write and Changed after it, so the tracker can
                    // capture the old value and then mark the property modified.
                    ReportPropertyChanging("id");
                    _id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                }
            }
        }
        private global::System.Int64 _id;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                // Unlike id, Name reports a change even when the new value equals the old one, so
                // re-assigning the same text still marks the property modified.
                ReportPropertyChanging("Name");
                // Passing true allows null; an empty or missing Name is accepted.
                _Name = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Name");
            }
        }
        private global::System.String _Name;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Code
        {
            get
            {
                return _Code;
            }
            set
            {
                ReportPropertyChanging("Code");
                // Passing false makes SetValidValue throw a ConstraintException on null, enforcing
                // the required Code column.
                _Code = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Code");
            }
        }
        private global::System.String _Code;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// The collection is excluded from XML and SOAP serialization but still carried by the data
        /// contract.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("TemplateModel", "FK_Term_6", "Term")]
        public EntityCollection<Term> Terms
        {
            get
            {
                // The collection is fetched by full relationship name and target role; both
                // strings must match the model's FK_Term_6 association or the lookup fails.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Term>("TemplateModel.FK_Term_6", "Term");
            }
            set
            {
                // Assigning null is ignored, leaving the existing related collection in place.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Term>("TemplateModel.FK_Term_6", "Term", value);
                }
            }
        }

        #endregion
    }
    /// <summary>
    /// Same entity pattern as Location, linked to Term through the FK_Term_1 association instead.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="TemplateModel", Name="TermType")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class TermType : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new TermType object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="code">Initial value of the Code property.</param>
        public static TermType CreateTermType(global::System.Int64 id, global::System.String code)
        {
            // As with Location, only the key and required Code are set; Name defaults to null.
            TermType termType = new TermType();
            termType.id = id;
            termType.Code = code;
            return termType;
        }

        #endregion
        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 id
        {
            get
            {
                return _id;
            }
            set
            {
                // Same-value assignment of the key is skipped, avoiding a spurious change report.
                if (_id != value)
                {
                    ReportPropertyChanging("id");
                    _id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                }
            }
        }
        private global::System.Int64 _id;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Code
        {
            get
            {
                return _Code;
            }
            set
            {
                ReportPropertyChanging("Code");
                // Code is non-nullable, so a null here throws before the field changes, and
                // Changed is never reported.
                _Code = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Code");
            }
        }
        private global::System.String _Code;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                // Name is optional and reports a change on every assignment.
                ReportPropertyChanging("Name");
                _Name = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Name");
            }
        }
        private global::System.String _Name;

        #endregion

        #region Navigation Properties
    
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("TemplateModel", "FK_Term_1", "Term")]
        public EntityCollection<Term> Terms
        {
            get
            {
                // Uses FK_Term_1, so these are the Terms related by type, separate from the
                // location relationship.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Term>("TemplateModel.FK_Term_1", "Term");
            }
            set
            {
                // A null value is skipped, keeping any collection already attached.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Term>("TemplateModel.FK_Term_1", "Term", value);
                }
            }
        }

        #endregion
    }

    #endregion
    
}
