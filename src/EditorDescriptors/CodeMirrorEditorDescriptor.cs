/*
 * Attaches a custom client editor to string properties marked with the CodeMirror hint. Because
 * the descriptor extends the default one, the standard string metadata from the base call is kept,
 * and only the client editing class is replaced afterwards.
 */
using System;
using System.Collections.Generic;
using EPiServer.Shell.ObjectEditing;
using EPiServer.Shell.ObjectEditing.EditorDescriptors;

namespace EPiServer.Personalization.Content.UI.EditorDescriptors
{
    [EditorDescriptorRegistration(TargetType = typeof(String),
        UIHint = UIHint,
        EditorDescriptorBehavior = EditorDescriptorBehavior.ExtendsDefault)]
    public class CodeMirrorEditorDescriptor : EditorDescriptor
    {
        public const string UIHint = "CodeMirror";

        public override void ModifyMetadata(ExtendedMetadata metadata, IEnumerable<Attribute> attributes)
        {
            base.ModifyMetadata(metadata, attributes);
            metadata.ClientEditingClass = "opti-recs/MustacheEditor";
        }
    }
}
