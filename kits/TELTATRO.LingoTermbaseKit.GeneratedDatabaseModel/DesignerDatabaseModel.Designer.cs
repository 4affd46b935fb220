using System;
using System.Data.Objects.DataClasses;
using System.Data.EntityClient;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel {
    
    #region Entities
    
    [EdmEntityTypeAttribute(NamespaceName="TemplateModel", Name="Concept")]
    [DataContract(IsReference = true)]
    [Serializable()]
    public class Concept : EntityObject, IUserHolder
    {
        private long _id;
        private Nullable<long> _subject_id;
        private Nullable<long> _reference_id;
        private Nullable<long> _creator_id;
        private Nullable<long> _editor_id;
        private Nullable<global::System.DateTime> _CreationDate;
        private Nullable<global::System.DateTime> _EditDate;
        private Nullable<long> _xref_id;
        private Nullable<long> _image_id;
        private Nullable<long> _reference_term_id;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public long id
        {
            get
            {
                return _id;
            }
            set
            {
                if (_id != value)
                {
                    ReportPropertyChanging("id");
                    _id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                }
            }
        }
        
	
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<long> subject_id
        {
            get
            {
                return _subject_id;
            }
            set
            {
                ReportPropertyChanging("subject_id");
                _subject_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("subject_id");
            }
        }
        
	
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<long> reference_id
        {
            get
            {
                return _reference_id;
            }
            set
            {
                ReportPropertyChanging("reference_id");
                _reference_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("reference_id");
            }
        }
        
	
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<long> creator_id
        {
            get
            {
                return _creator_id;
            }
            set
            {
                ReportPropertyChanging("creator_id");
                _creator_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("creator_id");
            }
        }
        
	
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<long> editor_id
        {
            get
            {
                return _editor_id;
            }
            set
            {
                ReportPropertyChanging("editor_id");
                _editor_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("editor_id");
            }
        }
        
	
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> CreationDate
        {
            get
            {
                return _CreationDate;
            }
            set
            {
                ReportPropertyChanging("CreationDate");
                _CreationDate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CreationDate");
            }
        }
        
	
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> EditDate
        {
            get
            {
                return _EditDate;
            }
            set
            {
                ReportPropertyChanging("EditDate");
                _EditDate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("EditDate");
            }
        }
        
	
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<long> xref_id
        {
            get
            {
                return _xref_id;
            }
            set
            {
                ReportPropertyChanging("xref_id");
                _xref_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("xref_id");
            }
        }
        
	
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<long> image_id
        {
            get
            {
                return _image_id;
            }
            set
            {
                ReportPropertyChanging("image_id");
                _image_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("image_id");
            }
        }
        
	
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<long> reference_term_id
        {
            get
            {
                return _reference_term_id;
            }
            set
            {
                ReportPropertyChanging("reference_term_id");
                _reference_term_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("reference_term_id");
            }
        }
        
	
	[XmlIgnore]
	[SoapIgnore]
        [DataMemberAttribute()]
	[EdmRelationshipNavigationPropertyAttribute("TemplateModel", "FK_Concept_0", "ExternalReference")]
        public ExternalReference Xref
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ExternalReference>("TemplateModel.FK_Concept_0", "ExternalReference").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ExternalReference>("TemplateModel.FK_Concept_0", "ExternalReference").Value = value;
            }
        }

        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<ExternalReference> XrefReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ExternalReference>("TemplateModel.FK_Concept_0", "ExternalReference");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<ExternalReference>("TemplateModel.FK_Concept_0", "ExternalReference", value);
                }
            }
        }
        
	
	[XmlIgnore]
	[SoapIgnore]
        [DataMemberAttribute()]
	[EdmRelationshipNavigationPropertyAttribute("TemplateModel", "FK_Concept_1", "Subject")]
        public Subject Subject
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Subject>("TemplateModel.FK_Concept_1", "Subject").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Subject>("TemplateModel.FK_Concept_1", "Subject").Value = value;
            }
        }

        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Subject> SubjectReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Subject>("TemplateModel.FK_Concept_1", "Subject");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Subject>("TemplateModel.FK_Concept_1", "Subject", value);
                }
            }
        }
        
	
	[XmlIgnore]
	[SoapIgnore]
        [DataMemberAttribute()]
	[EdmRelationshipNavigationPropertyAttribute("TemplateModel", "FK_Concept_2", "Term")]
        public Term ReferenceTerm
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Term>("TemplateModel.FK_Concept_2", "Term").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Term>("TemplateModel.FK_Concept_2", "Term").Value = value;
            }
        }

        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Term> ReferenceTermReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Term>("TemplateModel.FK_Concept_2", "Term");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Term>("TemplateModel.FK_Concept_2", "Term", value);
                }
            }
        }

        [XmlIgnore]
        [SoapIgnore]
        [DataMemberAttribute()]
	[EdmRelationshipNavigationPropertyAttribute("TemplateModel", "FK_Concept_3", "Concept1")]
        public EntityCollection<Concept> ReferringConcepts
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Concept>("TemplateModel.FK_Concept_3", "Concept1");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Concept>("TemplateModel.FK_Concept_3", "Concept1", value);
                }
            }
        }
	
	[XmlIgnore]
	[SoapIgnore]
        [DataMemberAttribute()]
	[EdmRelationshipNavigationPropertyAttribute("TemplateModel", "FK_Concept_3", "Concept")]
        public Concept ReferenceConcept
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Concept>("TemplateModel.FK_Concept_3", "Concept").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Concept>("TemplateModel.FK_Concept_3", "Concept").Value = value;
            }
        }

        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Concept> ReferenceConceptReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Concept>("TemplateModel.FK_Concept_3", "Concept");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Concept>("TemplateModel.FK_Concept_3", "Concept", value);
                }
            }
        }
        
	
	[XmlIgnore]
	[SoapIgnore]
        [DataMemberAttribute()]
	[EdmRelationshipNavigationPropertyAttribute("TemplateModel", "FK_Concept_4", "ExternalReference")]
        public ExternalReference Image
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ExternalReference>("TemplateModel.FK_Concept_4", "ExternalReference").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ExternalReference>("TemplateModel.FK_Concept_4", "ExternalReference").Value = value;
            }
        }

        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<ExternalReference> ImageReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ExternalReference>("TemplateModel.FK_Concept_4", "ExternalReference");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<ExternalReference>("TemplateModel.FK_Concept_4", "ExternalReference", value);
                }
            }
        }
        
	
	[XmlIgnore]
	[SoapIgnore]
        [DataMemberAttribute()]
	[EdmRelationshipNavigationPropertyAttribute("TemplateModel", "FK_Concept_5", "User")]
        public User Creator
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<User>("TemplateModel.FK_Concept_5", "User").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<User>("TemplateModel.FK_Concept_5", "User").Value = value;
            }
        }

        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<User> CreatorReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<User>("TemplateModel.FK_Concept_5", "User");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<User>("TemplateModel.FK_Concept_5", "User", value);
                }
            }
        }
        
	
	[XmlIgnore]
	[SoapIgnore]
        [DataMemberAttribute()]
	[EdmRelationshipNavigationPropertyAttribute("TemplateModel", "FK_Concept_6", "User")]
        public User Editor
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<User>("TemplateModel.FK_Concept_6", "User").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<User>("TemplateModel.FK_Concept_6", "User").Value = value;
            }
        }

        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<User> EditorReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<User>("TemplateModel.FK_Concept_6", "User");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<User>("TemplateModel.FK_Concept_6", "User", value);
                }
            }
        }
        
	
        [XmlIgnore]
	[SoapIgnore]
        [DataMemberAttribute()]
	[EdmRelationshipNavigationPropertyAttribute("TemplateModel", "FK_Definition_1", "Definition")]
        public EntityCollection<Definition> Definitions
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Definition>("TemplateModel.FK_Definition_1", "Definition");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Definition>("TemplateModel.FK_Definition_1", "Definition", value);
                }
            }
        }
	
        [XmlIgnore]
	[SoapIgnore]
        [DataMemberAttribute()]
	[EdmRelationshipNavigationPropertyAttribute("TemplateModel", "FK_Term_3", "Term")]
        public EntityCollection<Term> ReferringTerms
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Term>("TemplateModel.FK_Term_3", "Term");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Term>("TemplateModel.FK_Term_3", "Term", value);
                }
            }
        }
	
        [XmlIgnore]
	[SoapIgnore]
        [DataMemberAttribute()]
	[EdmRelationshipNavigationPropertyAttribute("TemplateModel", "ConceptTerm", "Term")]
        public EntityCollection<Term> ConceptTerms
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Term>("TemplateModel.ConceptTerm", "Term");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Term>("TemplateModel.ConceptTerm", "Term", value);
                }
            }
        }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int i = 0;
            foreach (Term t in this.ConceptTerms)
            {
                if (i > 0)
                    sb.Append(", ");
                sb.Append(t.ToString());
                i++;
            }
            return sb.ToString();
        }

        #region Factory Method
        
        /// <summary>
        /// Create a new Concept object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        public static Concept CreateConcept(long id)
	{
            return new Concept() { id = id };
        }
        #endregion
    }
    
    [EdmEntityTypeAttribute(NamespaceName="TemplateModel", Name="User")]
    [DataContract(IsReference = true)]
    [Serializable()]
    public class User : EntityObject
    {
        private long _id;
        private Nullable<long> _TeamServerID;
        private string _Name;
        private string _Email;
        private string _Role;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public long id
        {
            get
            {
                return _id;
            }
            set
            {
                if (_id != value)
                {
                    ReportPropertyChanging("id");
                    _id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                }
            }
        }
        
	
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<long> TeamServerID
        {
            get
            {
                return _TeamServerID;
            }
            set
            {
                ReportPropertyChanging("TeamServerID");
                _TeamServerID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("TeamServerID");
            }
        }
        
	
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                ReportPropertyChanging("Name");
                _Name = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Name");
            }
        }
        
	
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string Email
        {
            get
            {
                return _Email;
            }
            set
            {
                ReportPropertyChanging("Email");
                _Email = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Email");
            }
        }
        
	
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string Role
        {
            get
            {
                return _Role;
            }
            set
            {
                ReportPropertyChanging("Role");
                _Role = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Role");
            }
        }
        
	
	[XmlIgnore]
	[SoapIgnore]
        [DataMemberAttribute()]
	[EdmRelationshipNavigationPropertyAttribute("TemplateModel", "FK_Concept_5", "Concept")]
        public EntityCollection<Concept> Concepts
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Concept>("TemplateModel.FK_Concept_5", "Concept");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Concept>("TemplateModel.FK_Concept_5", "Concept", value);
                }
            }
        }
        
	
	[XmlIgnore]
	[SoapIgnore]
        [DataMemberAttribute()]
	[EdmRelationshipNavigationPropertyAttribute("TemplateModel", "FK_Concept_6", "Concept")]
        public EntityCollection<Concept> Concepts1
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Concept>("TemplateModel.FK_Concept_6", "Concept");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Concept>("TemplateModel.FK_Concept_6", "Concept", value);
                }
            }
        }
        
	
	[XmlIgnore]
	[SoapIgnore]
        [DataMemberAttribute()]
	[EdmRelationshipNavigationPropertyAttribute("TemplateModel", "FK_Term_10", "Term")]
        public EntityCollection<Term> Terms
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Term>("TemplateModel.FK_Term_10", "Term");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Term>("TemplateModel.FK_Term_10", "Term", value);
                }
            }
        }
        
	
	[XmlIgnore]
	[SoapIgnore]
        [DataMemberAttribute()]
	[EdmRelationshipNavigationPropertyAttribute("TemplateModel", "FK_Term_12", "Term")]
        public EntityCollection<Term> Terms1
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Term>("TemplateModel.FK_Term_12", "Term");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Term>("TemplateModel.FK_Term_12", "Term", value);
                }
            }
        }
        
        public override string ToString()
        {
            return string.Format("User: {0}", this.Name);
        }

        #region Factory Method
        
        /// <summary>
        /// Create a new User object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        public static User CreateUser(long id)
	{
            return new User() { id = id };
        }
        #endregion
    }
    
    [EdmEntityTypeAttribute(NamespaceName="TemplateModel", Name="Subject")]
    [DataContract(IsReference = true)]
    [Serializable()]
    public class Subject : EntityObject
    {
        private long _id;
        private string _Name;
        private string _Description;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public long id
        {
            get
            {
                return _id;
            }
            set
            {
                if (_id != value)
                {
                    ReportPropertyChanging("id");
                    _id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                }
            }
        }
        
	
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                ReportPropertyChanging("Name");
                _Name = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Name");
            }
        }
        
	
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                ReportPropertyChanging("Description");
                _Description = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Description");
            }
        }
        
	
	[XmlIgnore]
	[SoapIgnore]
        [DataMemberAttribute()]
	[EdmRelationshipNavigationPropertyAttribute("TemplateModel", "FK_Concept_1", "Concept")]
        public EntityCollection<Concept> Concepts
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Concept>("TemplateModel.FK_Concept_1", "Concept");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Concept>("TemplateModel.FK_Concept_1", "Concept", value);
                }
            }
        }

        public override string ToString()
        {
            return string.Format("Subject: {0}", this.Description);
        }

        #region Factory Method
        
        /// <summary>
        /// Create a new Subject object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        public static Subject CreateSubject(long id)
	{
            return new Subject() { id = id };
        }
        #endregion

    }

    #endregion
}
