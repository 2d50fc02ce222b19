/*
 * Publishes the add-on's two scripts as named client resources, recommendations and tracking.
 * Their URLs are built from the options on every call. Other code asks for a script by its
 * constant name, as DefaultTrackingFilter does with ScriptTracking, and the resource list matches
 * that name against the Name given here.
 */
using System;
using System.Collections.Generic;
using EPiServer.Framework.Web.Resources;
using EPiServer.Personalization.Content.UI.Configuration;

namespace EPiServer.Personalization.Content.UI.FrontEnd.ScriptInjection
{
    /// <summary>
    /// Names the platform's scripts and builds their addresses from the settings.
    /// </summary>
    public class ContentPersonalizationClientResourceProvider : IClientResourceProvider
    {
        /// <summary>
        /// These strings are what callers pass to Require, so renaming one silently stops that
        /// script from being written.
        /// </summary>
        public const string ScriptRecommendations = "ContentPersonalization.Recommendations";
        public const string ScriptTracking = "ContentPersonalization.Tracking";

        private readonly ContentPersonalizationOptions _options;

        public ContentPersonalizationClientResourceProvider(ContentPersonalizationOptions options)
        {
            _options = options;
        }

        public IEnumerable<ClientResource> GetClientResources()
        {
            // Uri.EscapeDataString keeps a client id containing & or = from breaking the query
            // string, and it throws on a null ClientId.
            return new[]
            {
                new ClientResource { Name = ScriptRecommendations, Path = $"https://api.{_options.Environment}/recommendations.js" },
                new ClientResource { Name = ScriptTracking, Path = $"https://api.{_options.Environment}/tracking.js?client_id={Uri.EscapeDataString(_options.ClientId)}" }
            };
        }
    }
}
