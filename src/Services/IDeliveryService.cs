/*
 * Defines asynchronous retrieval of delivery items. DeliverySelectionFactory turns the names and
 * API keys of the returned items into editor choices.
 */
using EPiServer.Personalization.Content.UI.Configuration;
using EPiServer.Personalization.Content.UI.Http;
using EPiServer.Personalization.Content.UI.Models;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace EPiServer.Personalization.Content.UI.Services
{
    public interface IDeliveryService
    {
        Task<IEnumerable<DeliveryItem>> Get();
    }
}
