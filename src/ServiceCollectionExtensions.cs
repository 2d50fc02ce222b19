/*
 * Wires the add-on into the host's container: the framework HTTP client pool under the add-on's
 * client factory, the delivery service, the script provider, a global tracking filter and a
 * startup settings check. ContentPersonalizationOptions is not registered here, yet most of these
 * services take it from the container, so the host must register that type before the provider is
 * built.
 */
using System;
using EPiServer.Framework.Web.Resources;
using EPiServer.Personalization.Content.UI.Configuration;
using EPiServer.Personalization.Content.UI.FrontEnd.ScriptInjection;
using EPiServer.Personalization.Content.UI.Http;
using EPiServer.Personalization.Content.UI.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.Personalization.Content.UI
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// The add-on's start: registers its services and validates its settings when the site starts.
        /// </summary>
        public static IServiceCollection AddContentPersonalization(this IServiceCollection services)
        {
            // Registers the framework factory that HttpClientFactory wraps; without it that class
            // cannot be constructed.
            services.AddHttpClient();
            services.AddSingleton<Http.IHttpClientFactory, HttpClientFactory>();
            services.AddSingleton<IDeliveryService, DeliveryService>();
            services.AddSingleton<IClientResourceProvider, ContentPersonalizationClientResourceProvider>();
            // Added by type, so MVC creates the filter from the request's services, giving it the
            // current request's scoped IRequiredClientResourceList.
            services.Configure<MvcOptions>(o => o.Filters.Add<DefaultTrackingFilter>());
            // Startup filters run while the host builds its pipeline, before any request is
            // served, so a bad setting stops the site at start instead of failing later on a page.
            services.AddTransient<IStartupFilter, SettingsValidation>();
            return services;
        }

        private class SettingsValidation : IStartupFilter
        {
            private readonly ContentPersonalizationOptions _options;

            public SettingsValidation(ContentPersonalizationOptions options)
            {
                _options = options;
            }

            public Action<IApplicationBuilder> Configure(Action<IApplicationBuilder> next)
            {
                // Any exception from Validate leaves the host's start unfinished; otherwise next
                // is returned unchanged and the pipeline is not altered.
                _options.Validate();
                return next;
            }
        }
    }
}
