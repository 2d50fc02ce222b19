/*
 * Serves the personalization manager pages inside the CMS. Every action picks a path segment and
 * passes it to GetResult. GetResult builds an external manager URL from the configured environment
 * and client name, then hands that URL to the shared Index view as the frame source. Because the
 * actions differ only in that segment, all of them render the same view with a different embedded
 * page.
 */
using EPiServer.Personalization.Content.UI.Configuration;
using EPiServer.Personalization.Content.UI.PlatformUI.Models;
using Microsoft.AspNetCore.Mvc;

namespace EPiServer.Personalization.Content.UI.Controllers
{
    public class MainController : Controller
    {
        private readonly ContentPersonalizationOptions _options;

        public MainController(ContentPersonalizationOptions options)
        {
            _options = options;
        }

        public ActionResult Index()
        {
            // The dashboard is the only action whose segment spans two path levels.
            return GetResult("content/dashboard");
        }

        public ActionResult Properties()
        {
            return GetResult("properties");
        }

        public ActionResult Sources()
        {
            return GetResult("sources");
        }

        public ActionResult ContentList()
        {
            return GetResult("content");
        }

        public ActionResult Flows()
        {
            return GetResult("flows");
        }

        public ActionResult Sections()
        {
            return GetResult("sections");
        }

        public ActionResult Insight()
        {
            return GetResult("insight");
        }

        public ActionResult TopicPerformance()
        {
            return GetResult("topic_performance");
        }

        public ActionResult ContentUtilization()
        {
            return GetResult("content_utilization");
        }

        public ActionResult Profiles()
        {
            return GetResult("profiles");
        }

        public ActionResult Goals()
        {
            return GetResult("goals");
        }

        public ActionResult Engage()
        {
            return GetResult("engage");
        }

        public ActionResult Deliveries()
        {
            return GetResult("deliveries");
        }

        /// <summary>
        /// The host is the Environment value with a manager subdomain in front, and ClientName
        /// becomes the first path segment, so Flows yields a URL ending in /{ClientName}/flows.
        /// Null or empty option values are interpolated as empty text, leaving empty parts in the
        /// URL.
        /// </summary>
        private ViewResult GetResult(string urlSegment)
        {
            var url = $"https://manager.{_options.Environment}/{_options.ClientName}/{urlSegment}";
            var model = new ContentPersonalizationDashboardViewModel()
            {
                FrameSource = url
            };

            return View("Index", model);
        }
    }
}
