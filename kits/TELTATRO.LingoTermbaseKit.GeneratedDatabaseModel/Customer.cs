/*
 * Maps the Customer entity: a long key, an optional name, and two navigation collections. The
 * collections are reached through the Entity Framework relationship manager rather than stored
 * fields. Customer.Projects and Project.Customer name the same FK_Project_0 association, so they
 * are two ends of one link, and Terms is this entity's end of FK_Term_11. Scalar setters raise
 * changing and changed notifications around the store, so the change tracker sees each edit.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel
{
    [DataContract(IsReference = true), Serializable, EdmEntityType(NamespaceName="TemplateModel", Name="Customer")]
    public class Customer : EntityObject
    {
        /// <summary>
        /// Returns Name as is, which is null for a customer that CreateCustomer built and nobody
        /// has named yet.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Sets only the key; Name stays null, which the model allows.
        /// </summary>
        public static Customer CreateCustomer(long id)
        {
            return new Customer { id = id };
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
                if (this._id != value)
                {
                    this.ReportPropertyChanging("id");
                    this._id = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("id");
                }
            }
        }
        private long _id;

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                // Unlike id, this setter has no equality guard, so assigning the same name still
                // reports a change.
                this.ReportPropertyChanging("Name");
                this._Name = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Name");
            }
        }
        private string _Name;

        /// <summary>
        /// XmlIgnore and SoapIgnore keep the collection out of XML serialization. DataMember,
        /// together with IsReference on the class, lets data-contract serialization carry the
        /// Customer–Project cycle.
        /// </summary>
        [SoapIgnore, XmlIgnore, EdmRelationshipNavigationProperty("TemplateModel", "FK_Project_0", "Project"), DataMember]
        public EntityCollection<Project> Projects
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Project>("TemplateModel.FK_Project_0", "Project");
            }
            set
            {
                // A null assignment is silently ignored, so this property cannot be cleared this
                // way; a non-null collection is handed to InitializeRelatedCollection.
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Project>("TemplateModel.FK_Project_0", "Project", value);
                }
            }
        }

        [EdmRelationshipNavigationProperty("TemplateModel", "FK_Term_11", "Term"), SoapIgnore, DataMember, XmlIgnore]
        public EntityCollection<Term> Terms
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Term>("TemplateModel.FK_Term_11", "Term");
            }
            set
            {
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Term>("TemplateModel.FK_Term_11", "Term", value);
                }
            }
        }
    }
}
