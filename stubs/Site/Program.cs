// Stand-in CMS site: binds the [Options] settings, sets ServiceLocator, calls the add-on's start and routes its controller.
using System;
using System.Linq;
using EPiServer.Framework.Modules;
using EPiServer.Framework.Web.Resources;
using EPiServer.Personalization.Content.UI;
using EPiServer.ServiceLocation;
using EPiServer.Shell.Modules;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

var builder = WebApplication.CreateBuilder(args);
foreach (var type in AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
    .Where(t => t.IsDefined(typeof(OptionsAttribute), false)))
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
app.MapControllerRoute("default", "{controller}/{action}");
app.Run();
