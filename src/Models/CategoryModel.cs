/*
 * Holds one category row: its ID, optional parent ID, sibling order index and name.
 */
namespace TreeViewTest.Models
{
    public class CategoryModel
    {
        public int CategoryID { get; set; }
        public int? ParentID { get; set; }
        public int CategoryIndex { get; set; }
        public string CategoryName { get; set; }
    }
}
