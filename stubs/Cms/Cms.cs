// Stand-in for the CMS host's framework API: only the members the add-on and the stand-in site call, with plain behaviour.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.ServiceLocation
{
    [AttributeUsage(AttributeTargets.Class)]
    public class OptionsAttribute : Attribute
    {
    }

    public class ServiceLocator(IServiceProvider services)
    {
        public static ServiceLocator Current { get; set; }

        public T GetInstance<T>() => services.GetRequiredService<T>();
    }
}

namespace EPiServer.DataAbstraction
{
    public class ContentType
    {
    }
}

namespace EPiServer.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ContentTypeAttribute : Attribute
    {
        public string DisplayName { get; set; }
        public string GUID { get; set; }
        public string Description { get; set; }
        public string GroupName { get; set; }
    }
}

namespace EPiServer.Core
{
    public abstract class BlockData
    {
        public virtual void SetDefaultValues(EPiServer.DataAbstraction.ContentType contentType)
        {
        }
    }
}

namespace EPiServer.Web.Mvc
{
    [NonController]
    public abstract class AsyncBlockComponent<T> : ViewComponent
    {
        public Task<IViewComponentResult> InvokeAsync(T currentContent) => InvokeComponentAsync(currentContent);

        protected abstract Task<IViewComponentResult> InvokeComponentAsync(T currentContent);
    }
}

namespace EPiServer.Shell.Modules
{
    public class ShellModule
    {
        public string Name { get; set; }
    }

    /// <summary>The stand-in site registers no shell modules.</summary>
    public class ModuleTable
    {
        public bool TryGetModule(Assembly assembly, out ShellModule module)
        {
            module = null;
            return false;
        }
    }
}

namespace EPiServer.Framework.Modules
{
    public interface IModuleResourceResolver
    {
        string ResolvePath(string moduleName, string moduleRelativeResourcePath);
    }

    public class ModuleResourceResolver : IModuleResourceResolver
    {
        public string ResolvePath(string moduleName, string moduleRelativeResourcePath) => $"/{moduleName}/{moduleRelativeResourcePath}";
    }
}

namespace EPiServer.Shell.ObjectEditing
{
    public class ExtendedMetadata
    {
        public string ClientEditingClass { get; set; }
        public Type SelectionFactoryType { get; set; }
    }

    public interface ISelectItem
    {
        string Text { get; }
        object Value { get; }
    }

    public class SelectItem : ISelectItem
    {
        public string Text { get; set; }
        public object Value { get; set; }
    }

    public interface ISelectionFactory
    {
        IEnumerable<ISelectItem> GetSelections(ExtendedMetadata metadata);
    }
}

namespace EPiServer.Shell.ObjectEditing.EditorDescriptors
{
    public enum EditorDescriptorBehavior
    {
        Default,
        ExtendsDefault
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class EditorDescriptorRegistrationAttribute : Attribute
    {
        public Type TargetType { get; set; }
        public string UIHint { get; set; }
        public EditorDescriptorBehavior EditorDescriptorBehavior { get; set; }
    }

    public class EditorDescriptor
    {
        public string ClientEditingClass { get; set; }
        public Type SelectionFactoryType { get; set; }

        public virtual void ModifyMetadata(ExtendedMetadata metadata, IEnumerable<Attribute> attributes)
        {
            metadata.ClientEditingClass = ClientEditingClass;
            metadata.SelectionFactoryType = SelectionFactoryType;
        }
    }
}

namespace EPiServer.Framework.Web.Resources
{
    public class ClientResource
    {
        public string Name { get; set; }
        public string Path { get; set; }
    }

    public interface IClientResourceProvider
    {
        IEnumerable<ClientResource> GetClientResources();
    }

    public class ClientResourceSettings(Action atHeader)
    {
        public void AtHeader() => atHeader();
    }

    public interface IRequiredClientResourceList
    {
        ClientResourceSettings Require(string name);
    }

    /// <summary>The resources one request requires; a layout writes the header's with HeaderScripts.</summary>
    public class RequiredClientResourceList(IEnumerable<IClientResourceProvider> providers) : IRequiredClientResourceList
    {
        private readonly HashSet<string> _header = new();

        public ClientResourceSettings Require(string name) => new(() => _header.Add(name));

        public IHtmlContent HeaderScripts() => new HtmlString(string.Concat(
            from p in providers
            from r in p.GetClientResources()
            where _header.Contains(r.Name)
            select $"<script src=\"{System.Net.WebUtility.HtmlEncode(r.Path)}\"></script>"));
    }
}
