/*
 * Maps the Category table through Entity Framework's ObjectContext API. DataEntities is the
 * context that holds the connection and exposes the Category entity set. Category is the tracked
 * entity whose setters report changes so the context can detect and save them. Categories form a
 * tree through a self-referencing association, in which a Category has an optional Parent and a
 * Childs collection. Every constructor turns lazy loading on, so reading Parent or Childs while
 * the context is alive queries the database on demand.
 */
using System;
using System.ComponentModel;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Web;
using System.Xml.Serialization;

namespace TreeViewTest.Models
{
    public class DataEntities : ObjectContext
    {
        private ObjectSet<Category> _Category;
        /// <summary>
        /// Reads the connection string named DataEntities from the application config. The
        /// container name DataEntities must match the model's entity container.
        /// </summary>
        public DataEntities()
            : base("name=DataEntities", "DataEntities")
        {
            // Without this, Parent and Childs stay unloaded until loaded explicitly.
            ContextOptions.LazyLoadingEnabled = true;
        }

        /// <summary>
        /// Accepts a full connection string or a name= reference instead of the config default.
        /// </summary>
        public DataEntities(string connectionString)
            : base(connectionString, "DataEntities")
        {
            ContextOptions.LazyLoadingEnabled = true;
        }

        public DataEntities(System.Data.Entity.Core.EntityClient.EntityConnection connection)
            : base(connection, "DataEntities")
        {
            ContextOptions.LazyLoadingEnabled = true;
        }

        public ObjectSet<Category> Category
        {
            get
            {
                // The set is created on first access and reused for the rest of this context's
                // life.
                if ((_Category == null))
                {
                    _Category = CreateObjectSet<Category>("Category");
                }
                return _Category;
            }
        }

        /// <summary>
        /// Only marks the entity as Added. No row is written until SaveChanges runs on this same
        /// context.
        /// </summary>
        public void AddToCategory(Category category)
        {
            base.AddObject("Category", category);
        }
    }

    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName = "DataModel", Name = "Category")]
    [DataContractAttribute(IsReference = true)]
    public class Category : EntityObject
    {
        /// <summary>
        /// Sets only the three non-nullable scalars. ParentID stays null, so the result is a root
        /// category until a parent is assigned.
        /// </summary>
        public static Category CreateCategory(int categoryID, string categoryName, int categoryIndex)
        {
            return new Category() { CategoryID = categoryID, CategoryName = categoryName, CategoryIndex = categoryIndex };
        }

        private int _CategoryID;

        [EdmScalarPropertyAttribute(EntityKeyProperty = true, IsNullable = false)]
        [DataMemberAttribute()]
        public int CategoryID
        {
            get
            {
                return _CategoryID;
            }
            set
            {
                // The key setter skips change notification when the value is unchanged. The other
                // setters report every assignment, even of an equal value.
                if (_CategoryID != value)
                {
                    ReportPropertyChanging("CategoryID");
                    _CategoryID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("CategoryID");
                }
            }
        }

        private Nullable<int> _ParentID;

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable<int> ParentID
        {
            get
            {
                return _ParentID;
            }
            set
            {
                ReportPropertyChanging("ParentID");
                _ParentID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ParentID");
            }
        }

        private string _CategoryName;

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public string CategoryName
        {
            get
            {
                return _CategoryName;
            }
            set
            {
                ReportPropertyChanging("CategoryName");
                // The false argument marks the name non-nullable, so assigning null throws a
                // ConstraintException.
                _CategoryName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("CategoryName");
            }
        }

        private int _CategoryIndex;

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public int CategoryIndex
        {
            get
            {
                return _CategoryIndex;
            }
            set
            {
                ReportPropertyChanging("CategoryIndex");
                _CategoryIndex = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CategoryIndex");
            }
        }

        /// <summary>
        /// Children are the Categories1 end of the Category_Parent association. The collection is
        /// excluded from XML and SOAP serialization but kept for data contracts.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("DataModel", "Category_Parent", "Categories1")]
        public EntityCollection<Category> Childs
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Category>("DataModel.Category_Parent", "Categories1");
            }
            set
            {
                // A null assignment is ignored rather than clearing the collection.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Category>("DataModel.Category_Parent", "Categories1", value);
                }
            }
        }

        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("DataModel", "Category_Parent", "Categories")]
        [XmlIgnore()]
        [SoapIgnore()]
        public Category Parent
        {
            get
            {
                // Gives null when no parent is related. Reading it may trigger a lazy load.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Category>("DataModel.Category_Parent", "Categories").Value;
            }
            // Assigning null detaches this category from its parent.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Category>("DataModel.Category_Parent", "Categories").Value = value;
            }
        }

        /// <summary>
        /// Exposes the reference object itself, so callers can check IsLoaded or call Load
        /// explicitly. It is hidden from property browsers.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Category> ParentReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Category>("DataModel.Category_Parent", "Categories");
            }
            set
            {
                // As with Childs, null is ignored.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Category>("DataModel.Category_Parent", "Categories", value);
                }
            }
        }
    }
}
