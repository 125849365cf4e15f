/*
 * Serves a tree of categories: Index renders the first level, and the underscore-prefixed POST
 * actions answer the tree's requests to load children, rename, add, delete and move nodes. Each
 * one hands the work to DB, waits half a second, then replies with JSON.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Threading;
using TreeViewTest.Models;
using Telerik.Web.Mvc.UI;

namespace TreeViewTest.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            // Passing null here gives the view the same list that _SelectCategory returns as JSON
            // for a node with an empty value.
            return View(DB.GetChildCategories(null));
        }

        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult _SelectCategory(TreeViewItem node)
        {
            // An empty or missing node value becomes null. Otherwise the text must parse as an
            // int, so "7" gives 7, while a non-numeric value throws FormatException before DB is
            // called.
            int? id = string.IsNullOrEmpty(node.Value) ? null : (int?)Convert.ToInt32(node.Value);

            IEnumerable<TreeViewItem> categoryList = DB.GetChildCategories(id);
            // Each action blocks the request thread for 500 ms before replying, so every tree
            // operation takes at least half a second.
            Thread.Sleep(500);
            return new JsonResult() { Data = categoryList };
        }

        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult _EditNode(int id, string text)
        {
            DB.UpdateCategory(id, text);
            Thread.Sleep(500);
            return Json(string.Empty);
        }

        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult _AddNode(int? id, string text)
        {
            // With no id the node goes in at root level. The new node's id is returned as a
            // string, so 42 becomes "42".
            int nodeId = id.HasValue ? DB.InsertCategory(id.Value, text) : DB.InsertRootCategory(text);
            Thread.Sleep(500);
            return new JsonResult() { Data = nodeId.ToString() };
        }

        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult _DeleteNode(int id)
        {
            string text = DB.DeleteCategory(id);
            Thread.Sleep(500);
            // The string DB returns is sent wrapped as an object with a single Name field.
            return Json(new { Name = text });
        }

        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult _MoveNode(int id, int dest, string pos)
        {
            // pos is passed on as received, and the bool reply is whatever DB.MoveNode reports.
            bool result = DB.MoveNode(id, dest, pos);
            Thread.Sleep(500);
            return new JsonResult { Data = result };
        }
    }
}
