/*
 * A global MVC result filter, added by AddContentPersonalization, that marks the tracking script
 * as needed before a full view renders. The layout writes the head while the result executes, so
 * the script must be required in OnResultExecuting. After execution the page has already been
 * written.
 */
using EPiServer.Framework.Web.Resources;
using EPiServer.Personalization.Content.UI.Configuration;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace EPiServer.Personalization.Content.UI.FrontEnd.ScriptInjection
{
    /// <summary>
    /// Requires the tracking script at the header of every rendered page, unless DisableDefaultTracking is set.
    /// </summary>
    public class DefaultTrackingFilter : IResultFilter
    {
        private readonly ContentPersonalizationOptions _options;
        private readonly IRequiredClientResourceList _requiredClientResourceList;

        public DefaultTrackingFilter(ContentPersonalizationOptions options, IRequiredClientResourceList requiredClientResourceList)
        {
            _options = options;
            _requiredClientResourceList = requiredClientResourceList;
        }

        public void OnResultExecuting(ResultExecutingContext context)
        {
            // Only ViewResult qualifies, so partial views, JSON and other results never get
            // tracking, even when it is enabled.
            if (!_options.DisableDefaultTracking && context.Result is ViewResult)
            {
                _requiredClientResourceList.Require(ContentPersonalizationClientResourceProvider.ScriptTracking).AtHeader();
            }
        }

        /// <summary>
        /// Nothing is done after the result, since the head is already rendered by then.
        /// </summary>
        public void OnResultExecuted(ResultExecutedContext context)
        {
        }
    }
}
