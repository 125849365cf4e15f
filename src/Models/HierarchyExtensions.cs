using System;
using System.Collections.Generic;
using System.Linq;

namespace TreeViewTest.Models
{
    public static class HierarchyExtensions
    {
        /// <summary>
        /// Builds the tree from a flat list: the roots are the entities whose parent key is null,
        /// and every level is ordered by orderProperty.
        /// </summary>
        public static IEnumerable<HierarchyNode<T>> AsHierarchy<T, TKey, TOrder>(this IEnumerable<T> all,
            Func<T, TKey> idProperty, Func<T, TKey> parentIdProperty, Func<T, TOrder> orderProperty) where T : class
        {
            return ChildNodes(all, default(TKey), idProperty, parentIdProperty, orderProperty);
        }

        private static IEnumerable<HierarchyNode<T>> ChildNodes<T, TKey, TOrder>(IEnumerable<T> all, TKey parentId,
            Func<T, TKey> idProperty, Func<T, TKey> parentIdProperty, Func<T, TOrder> orderProperty) where T : class
        {
            return all
                .Where(e => EqualityComparer<TKey>.Default.Equals(parentIdProperty(e), parentId))
                .OrderBy(orderProperty)
                .Select(e => new HierarchyNode<T>()
                {
                    Entity = e,
                    ChildNodes = ChildNodes(all, idProperty(e), idProperty, parentIdProperty, orderProperty)
                })
                .ToList();
        }
    }
}
