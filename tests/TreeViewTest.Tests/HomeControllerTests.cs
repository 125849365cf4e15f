/*
 * Exercises HomeController against the fresh database that TestDatabase builds for each test. The
 * constructor seeds it with roots A, B and C and gives A the children A1, A2 and A3. The tests
 * read results out of ViewResult and JsonResult and compare sibling groups through Children, whose
 * "name:index" text checks both the order and that CategoryIndex runs 1..n without gaps after
 * every add, delete and move.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Telerik.Web.Mvc.UI;
using TreeViewTest.Controllers;
using TreeViewTest.Models;
using Xunit;

namespace TreeViewTest.Tests
{
    public class HomeControllerTests : TestDatabase
    {
        private readonly HomeController controller = new HomeController();
        /// <summary>
        /// Ids returned by the inserts. xUnit builds a new instance for every test, so each test
        /// starts from the same six-row tree.
        /// </summary>
        private readonly int a, b, c, a1, a2, a3;

        // Roots A, B, C; A has the children A1, A2, A3.
        public HomeControllerTests()
        {
            a = DB.InsertRootCategory("A");
            b = DB.InsertRootCategory("B");
            c = DB.InsertRootCategory("C");
            a1 = DB.InsertCategory(a, "A1");
            a2 = DB.InsertCategory(a, "A2");
            a3 = DB.InsertCategory(a, "A3");
        }

        /// <summary>
        /// Joins the node names with spaces and appends "+" to nodes flagged LoadOnDemand, so "A+ B
        /// C" means only A has children to expand.
        /// </summary>
        private static string Describe(IEnumerable<TreeViewItem> nodes)
        {
            return string.Join(" ", nodes.Select(n => n.Text + (n.LoadOnDemand ? "+" : "")));
        }

        [Fact]
        public void IndexListsRootsInOrderWithExpanderOnParents()
        {
            var model = (IEnumerable<TreeViewItem>)((ViewResult)controller.Index()).Model;
            Assert.Equal("A+ B C", Describe(model));
            // Value carries the id as a string, the form _SelectCategory reads back.
            Assert.Equal(a.ToString(), model.First().Value);
        }

        [Fact]
        public void SelectCategoryGivesChildrenOfValueOrRoots()
        {
            var children = ((JsonResult)controller._SelectCategory(new TreeViewItem { Value = a.ToString() })).Data;
            Assert.Equal("A1 A2 A3", Describe((IEnumerable<TreeViewItem>)children));
            // An empty Value selects the roots rather than any node's children.
            var roots = ((JsonResult)controller._SelectCategory(new TreeViewItem { Value = "" })).Data;
            Assert.Equal("A+ B C", Describe((IEnumerable<TreeViewItem>)roots));
        }

        [Fact]
        public void AddNodeAppendsChildOrRootAndRefusesUnknownParent()
        {
            // Data is the new id as a string. A node with no children gets index 1 (B1:1), and new
            // nodes go to the end (A4:4, root D:4). An unknown parent gives "-1".
            var id = (string)((JsonResult)controller._AddNode(b, "B1")).Data;
            Assert.Equal("B1:1", Children(b));
            Assert.Equal(id, DB.GetChildCategories(b).Single().Value);
            controller._AddNode(a, "A4");
            Assert.Equal("A1:1 A2:2 A3:3 A4:4", Children(a));
            controller._AddNode(null, "D");
            Assert.Equal("A:1 B:2 C:3 D:4", Children(null));
            Assert.Equal("-1", ((JsonResult)controller._AddNode(9999, "X")).Data);
        }

        [Fact]
        public void EditNodeStoresNameAndRefusesEmptyName()
        {
            controller._EditNode(b, "Bee");
            Assert.Equal("A:1 Bee:2 C:3", Children(null));
            // A null name throws, and the next assertion shows the stored name was left as it was.
            Assert.ThrowsAny<Exception>(() => controller._EditNode(b, null));
            Assert.Equal("A:1 Bee:2 C:3", Children(null));
        }

        [Fact]
        public void DeleteNodeRenumbersSiblingsAndRefusesNodeWithChildren()
        {
            // The reply's Name property is read by reflection. It is null when the delete succeeds
            // and set when a node with children is refused, which leaves the rows untouched.
            var reply = ((JsonResult)controller._DeleteNode(a1)).Data;
            Assert.Null(reply.GetType().GetProperty("Name").GetValue(reply));
            Assert.Equal("A2:1 A3:2", Children(a));
            reply = ((JsonResult)controller._DeleteNode(a)).Data;
            Assert.NotNull(reply.GetType().GetProperty("Name").GetValue(reply));
            Assert.Equal("A:1 B:2 C:3", Children(null));
            Assert.Equal("A2:1 A3:2", Children(a));
        }

        /// <summary>
        /// _MoveNode reports success as a bool in Data.
        /// </summary>
        private bool Move(int id, int dest, string pos)
        {
            return (bool)((JsonResult)controller._MoveNode(id, dest, pos)).Data;
        }

        [Fact]
        public void MoveOverAnotherParentAppendsAndRenumbersOldGroup()
        {
            DB.InsertCategory(c, "C1");
            // "over" appends the node to the end of the target's children and closes the gap it
            // leaves: A1 moves under C after C1 (C1:1 A1:2), and A renumbers to A2:1 A3:2.
            Assert.True(Move(a1, c, "over"));
            Assert.Equal("C1:1 A1:2", Children(c));
            Assert.Equal("A2:1 A3:2", Children(a));
            Assert.True(Move(b, a, "over"));
            Assert.Equal("A:1 C:2", Children(null));
            Assert.Equal("A2:1 A3:2 B:3", Children(a));
        }

        [Fact]
        public void MoveOverOwnParentGoesToEnd()
        {
            // Even within the same parent, "over" moves the node to the end: A2:1 A3:2 A1:3.
            Assert.True(Move(a1, a, "over"));
            Assert.Equal("A2:1 A3:2 A1:3", Children(a));
        }

        [Fact]
        public void MoveBeforeAndAfterWithinOneParent()
        {
            // Trace: A3 before A1 gives A3 A1 A2, then A3 after A2 restores A1 A2 A3.
            Assert.True(Move(a3, a1, "before"));
            Assert.Equal("A3:1 A1:2 A2:3", Children(a));
            Assert.True(Move(a3, a2, "after"));
            Assert.Equal("A1:1 A2:2 A3:3", Children(a));
            Assert.True(Move(a1, a3, "before"));
            Assert.Equal("A2:1 A1:2 A3:3", Children(a));
            Assert.True(Move(a2, a1, "after"));
            Assert.Equal("A1:1 A2:2 A3:3", Children(a));
        }

        [Fact]
        public void MoveBeforeAndAfterNodeOfAnotherParent()
        {
            // "before" or "after" a node under another parent moves the node into that node's
            // group. A2 joins the roots between A and B, and A closes up to A1:1 A3:2.
            Assert.True(Move(a2, b, "before"));
            Assert.Equal("A:1 A2:2 B:3 C:4", Children(null));
            Assert.Equal("A1:1 A3:2", Children(a));
            Assert.True(Move(c, a1, "after"));
            Assert.Equal("A1:1 C:2 A3:3", Children(a));
            Assert.Equal("A:1 A2:2 B:3", Children(null));
        }

        [Fact]
        public void MoveWithUnknownIdsChangesNothingAndMissingPosFails()
        {
            // Unknown ids still report true and change nothing. Only a missing position reports
            // false.
            Assert.True(Move(9999, a, "over"));
            Assert.True(Move(a1, 9999, "over"));
            Assert.Equal("A1:1 A2:2 A3:3", Children(a));
            Assert.False(Move(a1, b, null));
            Assert.Equal("A1:1 A2:2 A3:3", Children(a));
        }

        [Fact]
        public void GetCategoriesBuildsTreeInIndexOrder()
        {
            // After A3 moves before A1, the tree must list A's children in the new index order.
            controller._MoveNode(a3, a1, "before");
            var tree = DB.GetCategories().ToList();
            Assert.Equal("A B C", string.Join(" ", tree.Select(n => n.Entity.CategoryName)));
            Assert.Equal("A3 A1 A2", string.Join(" ", tree[0].ChildNodes.Select(n => n.Entity.CategoryName)));
            Assert.Empty(tree[1].ChildNodes);
        }
    }
}
