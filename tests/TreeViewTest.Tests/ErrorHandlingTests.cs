/*
 * Checks that the application's global filter registration turns an exception thrown in a Home
 * action into the shared Error view with status 500. Small fake response and context classes give
 * the filter just the members it touches, and the test reads the outcome back from them.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using TreeViewTest.Controllers;
using Xunit;

namespace TreeViewTest.Tests
{
    public class ErrorHandlingTests
    {
        /// <summary>
        /// The base HttpResponseBase members throw NotImplementedException, so the ones the filter
        /// uses are overridden: StatusCode and TrySkipIisCustomErrors keep what is written for the
        /// assertions, and Clear does nothing.
        /// </summary>
        private class Response : HttpResponseBase
        {
            public override int StatusCode { get; set; }
            public override bool TrySkipIisCustomErrors { get; set; }
            public override void Clear() { }
        }

        private class Context : HttpContextBase
        {
            private readonly Response response = new Response();
            /// <summary>
            /// Reports custom errors as on, the condition under which the test expects the Error
            /// view.
            /// </summary>
            public override bool IsCustomErrorEnabled { get { return true; } }
            public override HttpResponseBase Response { get { return response; } }
        }

        [Fact]
        public void GlobalFilterRendersSharedErrorViewWhenCustomErrorsAreOn()
        {
            var filters = new GlobalFilterCollection();
            MvcApplication.RegisterGlobalFilters(filters);
            var routeData = new RouteData();
            routeData.Values["controller"] = "Home";
            routeData.Values["action"] = "_SelectCategory";
            var context = new ExceptionContext(new ControllerContext(new Context(), routeData, new HomeController()), new FormatException());

            ((IExceptionFilter)filters.Single().Instance).OnException(context);

            Assert.Equal("Error", ((ViewResult)context.Result).ViewName);
            Assert.Equal(500, context.HttpContext.Response.StatusCode);
        }
    }
}
