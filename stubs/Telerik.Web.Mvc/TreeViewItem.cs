// Stand-in for Telerik's MVC extensions (Telerik.Web.Mvc), which no registry here serves: only the
// tree node that the site builds, binds from a post and sends back as JSON.
namespace Telerik.Web.Mvc.UI
{
    public class TreeViewItem
    {
        public string Text { get; set; }
        public string Value { get; set; }
        public bool LoadOnDemand { get; set; }
        public bool Enabled { get; set; }
    }
}
