using EPiServer.ServiceLocation;
using System;

namespace EPiServer.Personalization.Content.UI.Configuration
{
    /// <summary>
    /// Configuration keys used only in the validation message; the options themselves are bound by
    /// the [Options] attribute.
    /// </summary>
    internal class Constants
    {
        internal const string EnvironmentKey = "episerver:ContentPersonalization:Environment";
        internal const string ClientIdKey = "episerver:ContentPersonalization:ClientId";
        internal const string ClientNameKey = "episerver:ContentPersonalization:ClientName";
        internal const string ApiTokenKey = "episerver:ContentPersonalization:ApiToken";
        internal const string DisableDefaultTrackingKey = "episerver:ContentPersonalization:DisableDefaultTracking";
        internal const string UIHint_Delivery = "Delivery";
    }

    [Options]
    public class ContentPersonalizationOptions
    {
        /// <summary>
        /// Specifies the environment the Content Personalization will be to.
        /// </summary>
        public string Environment { get; set; }

        /// <summary>
        /// This is your unique ID for the Content Personalization platform
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// This is you unique Name for the Content Personalization platform
        /// </summary>
        public string ClientName { get; set; }

        /// <summary>
        /// This is your Content Personalization API token.
        /// It is used when any integration from the CMS to the Content Personalization platform is done.
        /// </summary>
        public string ApiToken { get; set; }

        /// <summary>
        /// Disables client side tracking to the Content Personalization platform.
        /// </summary>
        public bool DisableDefaultTracking { get; set; } = false;

        /// <summary>
        /// Treats null and empty alike: Environment, ClientId, ApiToken and ClientName are all
        /// required, while DisableDefaultTracking is optional and defaults to false.
        /// </summary>
        internal void Validate()
        {
            if (string.IsNullOrEmpty(Environment) ||
                string.IsNullOrEmpty(ClientId) ||
                string.IsNullOrEmpty(ApiToken) ||
                string.IsNullOrEmpty(ClientName))
            {
                // Throws rather than returning a result, so callers must be ready for startup or
                // first use to fail when any required setting is missing.
                throw new InvalidOperationException(
                    $"Episerver Content Personalization requires the following properties to be set: {Constants.EnvironmentKey}, {Constants.ClientIdKey}, {Constants.ClientNameKey} and {Constants.ApiTokenKey} are set in the appSettings section.");
            }
        }
    }
}
