/*
 * Pairs an entity with the nodes of its children, forming a tree.
 */
using System.Collections.Generic;

namespace TreeViewTest.Models
{
    public class HierarchyNode<T> where T : class
    {
        public T Entity { get; set; }
        public IEnumerable<HierarchyNode<T>> ChildNodes { get; set; }
    }
}
