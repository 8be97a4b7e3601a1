/*
 * Registers this package's services, value converters and data editors with Umbraco, and adds a
 * route that serves an SVG sprite. Compose only records registrations and options; nothing runs
 * until the host builds its container and request pipeline. The route's path ends in ".svg", so it
 * also needs the server-side request option set at the end of the method. Without that option,
 * such requests would be treated as static files and never reach the controller.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Umbraco.Cms.Core.Composing;
using Umbraco.Cms.Core.DependencyInjection;
using Umbraco.Cms.Core.PropertyEditors;
using Umbraco.Cms.Infrastructure.Manifest;
using Umbraco.Cms.Web.Common.ApplicationBuilder;
using Umbraco.Cms.Web.Common.Routing;
using DormeTix.PropertyEditors.Editors.Dropdown;
using DormeTix.PropertyEditors.Editors.KeyValuePair;
using DormeTix.PropertyEditors.Editors.RadioList;
using DormeTix.Core.Services;

namespace DormeTix.PropertyEditors.Composers;

public class PropertyEditorsComposer : IComposer
{
    public void Compose(IUmbracoBuilder builder)
    {
        // AddSingleton adds a registration rather than replacing one, so code that resolves every
        // IPackageManifestReader gets this reader along with any others. One instance lasts for
        // the whole application.
        builder.Services.AddSingleton<IPackageManifestReader, DormeTixPropertyEditorsManifestReader>();
        // Scoped, so each request scope gets its own instance.
        builder.Services.AddScoped<IDormeTixContentService, DormeTixContentService>();

        // Each converter is appended to the end of the existing value converter collection.
        builder.PropertyValueConverters().Append<KeyValuePairPropertyValueConverter>();
        builder.PropertyValueConverters().Append<DropdownPropertyValueConverter>();
        builder.PropertyValueConverters().Append<RadioListPropertyValueConverter>();

        builder.DataEditors()
            .Add<KeyValuePairDataEditor>();
        builder.DataEditors()
            .Add<DropdownDataEditor>();
        builder.DataEditors()
            .Add<RadioListDataEditor>();

        // The filter's Endpoints callback runs when Umbraco's pipeline sets up endpoints.
        builder.Services.Configure<UmbracoPipelineOptions>(options =>
        {
            // Add an endpoint filter to map routes
            options.AddFilter(
                new UmbracoPipelineFilter("SvgSpriteController")
                {
                    // Add our custom route
                    Endpoints = app => app.UseEndpoints(endpoints =>
                    {
                        // A request for /svg-sprite/abc123/1234.svg goes to SvgSprite.Index with
                        // cacheBusterKey "abc123" and mediaFolderId "1234".
                        endpoints.MapControllerRoute(
                            "SVGSprite",
                            "/svg-sprite/{cacheBusterKey}/{mediaFolderId}.svg",
                            new { controller = "SvgSprite", action = "Index" }
                        );
                    })
                });
        });

        // The sprite's path ends in .svg: have Umbraco treat it as a page request, not a static file
        builder.Services.Configure<UmbracoRequestOptions>(options =>
            options.HandleAsServerSideRequest = request => request.Path.StartsWithSegments("/svg-sprite"));
    }
}
