/*
 * Renders the content recommendations block. Each time the component is invoked it registers the
 * recommendations client script for the page header. It then returns the block's Razor view with
 * the block itself as the model. The module table and resource resolver from the constructor are
 * kept so a module-relative view path can be resolved through the registered shell module.
 */
using System.Threading.Tasks;
using EPiServer.Framework.Web.Resources;
using EPiServer.Personalization.Content.UI.FrontEnd.Blocks;
using EPiServer.Personalization.Content.UI.FrontEnd.ScriptInjection;
using EPiServer.Shell.Modules;
using EPiServer.Web.Mvc;
using Microsoft.AspNetCore.Mvc;
using System.Reflection;
using EPiServer.Framework.Modules;

namespace EPiServer.Personalization.Content.UI.Controllers
{
    public class ContentRecommendationsBlockController : AsyncBlockComponent<ContentRecommendationsBlock>
    {
        private readonly IRequiredClientResourceList _requiredClientResourceList;
        private readonly ModuleTable _moduleTable;
        private readonly IModuleResourceResolver _resourceResolver;


        public ContentRecommendationsBlockController(
            IRequiredClientResourceList requiredClientResourceList,
            ModuleTable moduleTable,
            IModuleResourceResolver resourceResolver)
        {
            _requiredClientResourceList = requiredClientResourceList;
            _moduleTable = moduleTable;
            _resourceResolver = resourceResolver;
        }

        protected override async Task<IViewComponentResult> InvokeComponentAsync(
            ContentRecommendationsBlock currentBlock)
        {
            // The script is registered before the view is returned so that it is placed in the
            // header of whatever page renders this block.
            _requiredClientResourceList.Require(ContentPersonalizationClientResourceProvider.ScriptRecommendations)
                .AtHeader();

            // The view path is fixed here. Task.FromResult only wraps the synchronous view result
            // so it fits the async override.
            return await Task.FromResult(View("/EPiServer.Personalization.Content.UI.Views/Views/ContentRecommendationsBlock/Index.cshtml", currentBlock));
        }

        private string GetViewPath()
        {
            string moduleName;

            if (!_moduleTable.TryGetModule(GetType().GetTypeInfo().Assembly, out var shellModule))
            {
                moduleName = "EPiServer.Personalization.Content.UI";
            }
            else
            {
                moduleName = shellModule.Name;
            }

            return _resourceResolver.ResolvePath(moduleName, "Views/ContentRecommendationsBlock/Index.cshtml");
        }
    }
}
