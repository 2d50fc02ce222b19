// Stand-in CMS site: binds the [Options] settings, sets ServiceLocator, calls the add-on's start, routes its controller
// and serves a page with one ContentRecommendationsBlock and a new block's edit form, as the CMS would.
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using EPiServer.DataAbstraction;
using EPiServer.Framework.Modules;
using EPiServer.Framework.Web.Resources;
using EPiServer.Personalization.Content.UI;
using EPiServer.Personalization.Content.UI.FrontEnd.Blocks;
using EPiServer.ServiceLocation;
using EPiServer.Shell.Modules;
using EPiServer.Shell.ObjectEditing;
using EPiServer.Shell.ObjectEditing.EditorDescriptors;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

var builder = WebApplication.CreateBuilder(args);
var types = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).ToList();
foreach (var type in types.Where(t => t.IsDefined(typeof(OptionsAttribute), false)))
{
    var section = builder.Configuration.GetSection("EPiServer:" + type.Name.Replace("Options", ""));
    builder.Services.AddSingleton(type, section.Get(type) ?? Activator.CreateInstance(type));
}
builder.Services.AddControllersWithViews();
builder.Services.AddSingleton<ModuleTable>();
builder.Services.AddSingleton<IModuleResourceResolver, ModuleResourceResolver>();
builder.Services.AddScoped<RequiredClientResourceList>();
builder.Services.AddScoped<IRequiredClientResourceList>(s => s.GetRequiredService<RequiredClientResourceList>());
builder.Services.AddContentPersonalization();

var app = builder.Build();
ServiceLocator.Current = new ServiceLocator(app.Services);
app.MapControllerRoute("default", "{controller=Home}/{action=Index}");
app.MapGet("/edit", () =>
{
    var block = HomeController.NewBlock();
    return block.GetType().GetProperties().Select(p =>
    {
        var metadata = new ExtendedMetadata();
        var hint = p.GetCustomAttribute<UIHintAttribute>()?.UIHint;
        foreach (var descriptor in types.Where(t => t.GetCustomAttributes<EditorDescriptorRegistrationAttribute>()
            .Any(r => r.TargetType == p.PropertyType && r.UIHint == hint)))
        {
            ((EditorDescriptor)Activator.CreateInstance(descriptor)).ModifyMetadata(metadata, p.GetCustomAttributes());
        }
        var factory = metadata.SelectionFactoryType == null ? null : (ISelectionFactory)Activator.CreateInstance(metadata.SelectionFactoryType);
        return new { p.Name, Value = p.GetValue(block), metadata.ClientEditingClass, Selections = factory?.GetSelections(metadata) };
    }).ToList();
});
app.Run();

public class HomeController : Controller
{
    public static ContentRecommendationsBlock NewBlock()
    {
        var block = new ContentRecommendationsBlock();
        block.SetDefaultValues(new ContentType());
        return block;
    }

    public IActionResult Index(string delivery, int? count)
    {
        var block = NewBlock();
        block.DeliveryAPIKey = delivery;
        block.NumberOfRecommendations = count ?? block.NumberOfRecommendations;
        return View(block);
    }
}
