/*
 * Supplies the choices for the delivery dropdown. It fetches deliveries from the registered
 * delivery service and waits for the result synchronously. Each delivery becomes one option that
 * shows its name and stores its API key as the value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using EPiServer.Personalization.Content.UI.Services;
using EPiServer.ServiceLocation;
using EPiServer.Shell.ObjectEditing;

namespace EPiServer.Personalization.Content.UI.EditorDescriptors
{
    public class DeliverySelectionFactory : ISelectionFactory
    {
        public IEnumerable<ISelectItem> GetSelections(ExtendedMetadata metadata)
        {
            var deliveries = Task.Run(async () =>
            {
                return await ServiceLocator.Current.GetInstance<IDeliveryService>().Get();
            }).Result;

            return deliveries.Select(s => new SelectItem()
            {
                Text = s.Name,
                Value = s.APIKey
            });
        }
    }
}
