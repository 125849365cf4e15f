/*
 * Reads and edits a category tree where each category has a nullable parent ID (null marks a root)
 * and a CategoryIndex ordering it among its siblings from 1. GetCategories returns the whole tree
 * as hierarchy nodes and GetChildCategories returns one level as tree view items. Inserts append
 * after the last sibling, while delete and move renumber or shift sibling indexes so they stay
 * contiguous, which MoveNode's list-position arithmetic depends on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Telerik.Web.Mvc.UI;

namespace TreeViewTest.Models
{
    /// <summary>
    /// Each method opens and disposes its own DataEntities context, so no tracked state carries
    /// over between calls.
    /// </summary>
    public static class DB
    {
        public static IEnumerable<HierarchyNode<CategoryModel>> GetCategories()
        {
            using DataEntities entities = new DataEntities();
            // Rows are materialized with ToList while the context is open, so AsHierarchy works on
            // an in-memory list, given the ID, parent ID and index selectors.
            IEnumerable<HierarchyNode<CategoryModel>> treeData =
                entities.Category
                .Select(cat => new CategoryModel()
                {
                    CategoryID = cat.CategoryID,
                    CategoryIndex = cat.CategoryIndex,
                    CategoryName = cat.CategoryName,
                    ParentID = cat.ParentID
                })
                .ToList()
                .AsHierarchy(c => c.CategoryID, c => c.ParentID, c => c.CategoryIndex);

            return treeData;
        }

        public static IEnumerable<TreeViewItem> GetChildCategories(int? parent)
        {
            using DataEntities entities = new DataEntities();
            // The explicit null branch makes a null parent select the roots, since a translated
            // SQL equality against NULL matches no row.
            var result = entities.Category
                .Where(c => c.ParentID == parent || (parent == null && c.ParentID == null))
                .OrderBy(c => c.CategoryIndex)
                .AsEnumerable()
                .Select(
                cat =>
                {
                    TreeViewItem node = new TreeViewItem();
                    node.Text = cat.CategoryName;
                    node.Value = cat.CategoryID.ToString();
                    // Categories with children are marked to load them on demand instead of
                    // including them here.
                    node.LoadOnDemand = cat.Childs.Count > 0;
                    node.Enabled = true;
                    return node;
                }
                );
            // The query is deferred, so it is enumerated here before the context is disposed; a
            // category with no children yields an empty list.
            return result.Any() ?
                result.ToList()
                : new List<TreeViewItem>();
        }

        public static void UpdateCategory(int id, string name)
        {
            using DataEntities entities = new DataEntities();
            IQueryable<Category> query = entities.Category.Where(c => c.CategoryID == id);
            // An unknown id leaves the store unchanged and reports nothing.
            if (query.Any())
            {
                query.FirstOrDefault().CategoryName = name;
                entities.SaveChanges();
            }
        }

        /// <summary>
        /// id names the parent. Returns the new category's ID, or -1 when no category has that id.
        /// </summary>
        public static int InsertCategory(int id, string name)
        {
            using DataEntities entities = new DataEntities();
            int newCatID = -1;
            IQueryable<Category> query = entities.Category.Where(c => c.CategoryID == id);
            if (query.Any())
            {
                var cat = query.FirstOrDefault();
                // The child is appended last: a parent with 3 children gives the new one index 4.
                Category newCat = new Category()
                {
                    CategoryName = name,
                    CategoryIndex = cat.Childs.Count + 1
                };
                cat.Childs.Add(newCat);
                entities.SaveChanges();
                // The generated key is read after SaveChanges has written the row.
                newCatID = newCat.CategoryID;
            }
            return newCatID;
        }

        public static int InsertRootCategory(string name)
        {
            using DataEntities entities = new DataEntities();
            // Counting existing roots places the new root last, e.g. 2 roots give index 3.
            var allCategories = entities.Category.Where(c => c.ParentID == null).OrderBy(c => c.CategoryIndex);

            Category newCat = new Category()
            {
                CategoryName = name,
                CategoryIndex = allCategories.Count() + 1,
                ParentID = null
            };
            entities.AddObject("Category", newCat);
            entities.SaveChanges();
            return newCat.CategoryID;
        }

        /// <summary>
        /// Returns null on success or when id matches nothing, otherwise the exception's message.
        /// </summary>
        public static string DeleteCategory(int id)
        {
            try
            {
                using DataEntities entities = new DataEntities();
                var cat = entities.Category.Where(c => c.CategoryID == id).FirstOrDefault();
                if (cat != null)
                {
                    // Loaded before the delete so they can be renumbered afterwards; the list
                    // still holds the deleted entity, which the loop skips.
                    var siblings = entities.Category
                        .Where(c => c.ParentID == cat.ParentID || (cat.ParentID == null && c.ParentID == null))
                        .OrderBy(c => c.CategoryIndex)
                        .ToList();
                    entities.DeleteObject(cat);
                    entities.SaveChanges();
                    int i = 0;
                    // Renumbers the rest from 1 in their old order: indexes 1,2,3 with 2 deleted
                    // become 1,2.
                    foreach (Category c in siblings.Where(s => s != cat))
                        c.CategoryIndex = ++i;
                    entities.SaveChanges();
                }
                return null;
            }catch(Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// pos "over" makes id a child of dest, "before" places it ahead of dest among dest's
        /// siblings, and any other value places it after. Returns false only when an exception is
        /// thrown, including for a null pos; a missing source or destination still returns true.
        /// </summary>
        public static bool MoveNode(int id, int dest, string pos)
        {
            try
            {
                using DataEntities entities = new DataEntities();
                var catSrc = entities.Category.Where(c => c.CategoryID == id).FirstOrDefault();
                if (catSrc != null)
                {
                    var catDest = entities.Category.Where(c => c.CategoryID == dest).FirstOrDefault();
                    if (catDest != null)
                    {
                        // DestParent ends as the parent the source moves under and CatParent as
                        // its former parent, renumbered at the end when the two differ.
                        int? DestParent = null, CatParent = null;
                        int i = 0;
                        if (pos.Equals("over"))
                        {
                            DestParent = catDest.CategoryID;
                            // Already a child of dest: the source gets an index past the last
                            // child and all children are renumbered in index order, so with
                            // children 1,2,3 moving the first gives order 2,3,source, renumbered
                            // 1,2,3.
                            if (catSrc.ParentID == DestParent)
                            {
                                var siblings = entities.Category.Where(c => c.ParentID == DestParent || (DestParent == null && c.ParentID == null))
                                    .OrderBy(c => c.CategoryIndex).ToList();

                                catSrc.CategoryIndex = catDest.Childs.Count + 1;

                                foreach (Category c in siblings.OrderBy(c => c.CategoryIndex))
                                    c.CategoryIndex = ++i;
                            }
                            else
                            {
                                // From another parent the source is appended after dest's
                                // children, and its old parent is kept for renumbering.
                                catSrc.CategoryIndex = catDest.Childs.Count + 1;
                                CatParent = catSrc.ParentID;
                                catSrc.ParentID = catDest.CategoryID;
                            }
                            entities.SaveChanges();
                        }
                        else
                        {
                            DestParent = catDest.ParentID;
                            bool needInc = true;
                            int newIndex = pos.Equals("before") ?
                                catDest.CategoryIndex :
                                catDest.CategoryIndex + 1;

                            var siblings = entities.Category.Where(c => c.ParentID == DestParent || (DestParent == null && c.ParentID == null))
                                .OrderBy(c => c.CategoryIndex).ToList();

                            int prevIndex = -1;
                            if (catSrc.ParentID == DestParent)
                            {
                                prevIndex = catSrc.CategoryIndex;
                                // With dest after the source in the same list, removing the source
                                // shifts dest down by one, so the target drops by one and the
                                // siblings between move down instead of up.
                                if (catDest.CategoryIndex > catSrc.CategoryIndex)
                                {
                                    newIndex = pos.Equals("before") ? catDest.CategoryIndex - 1 : catDest.CategoryIndex;
                                    needInc = false;
                                }
                            }
                            else
                            {
                                // From another parent there is no old slot, so using one past the
                                // end shifts every sibling from newIndex onward up.
                                prevIndex = siblings.Count + 1;
                            }

                            if (needInc)
                            {
                                // siblings[i - 1] assumes list position i-1 holds index i, i.e.
                                // indexes run 1..n without gaps. Moving index 4 before index 2
                                // shifts 2 and 3 to 3 and 4, and the source takes 2.
                                for (i = newIndex; i < prevIndex; i++)
                                    siblings[i - 1].CategoryIndex++;
                            }
                            else
                            {
                                // Moving index 2 after index 4 gives newIndex 4, shifts 4 and 3 to
                                // 3 and 2, and the source takes 4.
                                for (i = newIndex; i > prevIndex; i--)
                                    siblings[i - 1].CategoryIndex--;
                            }

                            catSrc.CategoryIndex = newIndex;

                            CatParent = catSrc.ParentID;
                            catSrc.ParentID = DestParent;
                            entities.SaveChanges();
                        }

                        // Renumbers the former parent's remaining children from 1 to close the gap
                        // the source left.
                        if (CatParent != DestParent)
                        {
                            var allChilds = entities.Category.Where(c => c.ParentID == CatParent || ( CatParent == null && c.ParentID == null))
                                .OrderBy(c => c.CategoryIndex).ToList();

                            i = 0;
                            foreach (Category c in allChilds)
                                c.CategoryIndex = ++i;

                            entities.SaveChanges();
                        }
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
