/*
 * Configures the MVC application at startup. Application_Start registers areas, then installs the
 * global error filter and the URL routes, so requests reach controllers through the routes set up
 * here.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace TreeViewTest
{
    public class MvcApplication : System.Web.HttpApplication
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }

        public static void RegisterRoutes(RouteCollection routes)
        {
            // Requests for .axd handlers skip MVC routing and go to their own handlers.
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            // With these defaults, "/" maps to Home/Index and "/Home/_DeleteNode/5" binds id to 5.
            routes.MapRoute(
                "Default", // Route name
                "{controller}/{action}/{id}", // URL with parameters
                new { controller = "Home", action = "Index", id = UrlParameter.Optional } // Parameter defaults
            );

        }

        protected void Application_Start()
        {
            AreaRegistration.RegisterAllAreas();

            RegisterGlobalFilters(GlobalFilters.Filters);
            RegisterRoutes(RouteTable.Routes);
        }
    }
}
