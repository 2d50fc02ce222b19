/*
 * Binds string properties with the Delivery hint to the CMS selection editor, which is filled by
 * DeliverySelectionFactory. Both settings are assigned before the base call, which copies the
 * descriptor's settings into the metadata.
 */
using System;
using System.Collections.Generic;
using EPiServer.Personalization.Content.UI.Configuration;
using EPiServer.Shell.ObjectEditing;
using EPiServer.Shell.ObjectEditing.EditorDescriptors;

namespace EPiServer.Personalization.Content.UI.EditorDescriptors
{
    [EditorDescriptorRegistration(TargetType = typeof(string), UIHint = Constants.UIHint_Delivery)]
    public class DeliverySelector : EditorDescriptor
    {
        public override void ModifyMetadata(ExtendedMetadata metadata,
            IEnumerable<Attribute> attributes)
        {
            SelectionFactoryType = typeof(DeliverySelectionFactory);
            ClientEditingClass = "epi-cms/contentediting/editors/SelectionEditor";
            base.ModifyMetadata(metadata, attributes);
        }
    }
}
