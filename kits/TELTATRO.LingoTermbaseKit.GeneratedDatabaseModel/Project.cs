/*
 * Maps a Project entity: a long key, an optional name, an optional owning Customer, and the
 * entities linked through FK_Term_4. The customer link exists twice: as the nullable customer_id
 * column and as the Customer navigation property on FK_Project_0, whose other end is
 * Customer.Projects. Setting one of these here does not change the other. Navigation values are
 * held by the Entity Framework relationship manager rather than by fields, and each setter reports
 * changes to the tracker.
 */
using System;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel
{
    [DataContract(IsReference = true), Serializable, EdmEntityType(NamespaceName="TemplateModel", Name="Project")]
    public class Project : EntityObject
    {
        /// <summary>
        /// Returns Name directly, so an unnamed project yields null.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Only the key is set; the customer is left unlinked.
        /// </summary>
        public static Project CreateProject(long id)
        {
            return new Project { id = id };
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

        /// <summary>
        /// The column is nullable, so a project may exist without a customer; SetValidValue passes
        /// null through.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public long? customer_id
        {
            get
            {
                return this._customer_id;
            }
            set
            {
                // Reports a change on every assignment, including one that leaves the value
                // unchanged.
                this.ReportPropertyChanging("customer_id");
                this._customer_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("customer_id");
            }
        }
        private long? _customer_id;

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                this.ReportPropertyChanging("Name");
                this._Name = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Name");
            }
        }
        private string _Name;

        [DataMember, SoapIgnore, XmlIgnore, EdmRelationshipNavigationProperty("TemplateModel", "FK_Project_0", "Customer")]
        public Customer Customer
        {
            // Value is null when no customer is linked or the reference has not been loaded.
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Customer>("TemplateModel.FK_Project_0", "Customer").Value;
            }
            // Setting Value re-points FK_Project_0, which also moves the project between
            // customers' Projects collections; setting null unlinks it.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Customer>("TemplateModel.FK_Project_0", "Customer").Value = value;
            }
        }

        /// <summary>
        /// Exposes the reference itself, for loading it or reading its key; Browsable(false) hides
        /// it from designers.
        /// </summary>
        [DataMember, Browsable(false)]
        public EntityReference<Customer> CustomerReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Customer>("TemplateModel.FK_Project_0", "Customer");
            }
            set
            {
                // Null is ignored, so this setter cannot clear the link; only Customer = null does
                // that.
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Customer>("TemplateModel.FK_Project_0", "Customer", value);
                }
            }
        }

        [DataMember, SoapIgnore, XmlIgnore, EdmRelationshipNavigationProperty("TemplateModel", "FK_Term_4", "Term")]
        public EntityCollection<Term> Terms
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Term>("TemplateModel.FK_Term_4", "Term");
            }
            set
            {
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Term>("TemplateModel.FK_Term_4", "Term", value);
                }
            }
        }
    }
}
