/*
 * Serves a media folder as a single SVG sprite. Index looks the folder up by GUID and reads the
 * stored file of each descendant. It wraps each file in a symbol whose id is derived from the
 * media name, then returns the minified combined document as image/svg+xml. FindContent is the
 * virtual-page hook and returns the home node only when the "mediaFolderId" action argument parses
 * to a non-empty GUID. Both methods open an auto-completing scope and ensure an Umbraco context
 * before reading published content.
 */
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.ViewEngines;
using Microsoft.Extensions.Logging;
using Umbraco.Cms.Core;
using Umbraco.Cms.Core.IO;
using Umbraco.Cms.Core.Models.PublishedContent;
using Umbraco.Cms.Core.Web;
using Umbraco.Cms.Infrastructure.Scoping;
using Umbraco.Cms.Web.Common.Controllers;
using Umbraco.Extensions;
using DormeTix.Core.Services;
using DormeTix.PropertyEditors.Helpers;

namespace DormeTix.PropertyEditors.Controllers.PageControllers;

public class SvgSpriteController(
    ILogger<UmbracoPageController> logger,
    ICompositeViewEngine compositeViewEngine,
    IScopeProvider scopeProvider,
    IUmbracoContextFactory umbracoContextFactory, IDormeTixContentService dormeTixContentService,
    MediaFileManager mediaFileManager)
    : UmbracoPageController(logger, compositeViewEngine), IVirtualPageController
{
    /// <summary>
    /// Returns null when the argument is absent, unparseable or the empty GUID. Any other GUID
    /// gives the home node whether or not such a folder exists; Index checks the folder later and
    /// answers 404 itself.
    /// </summary>
    public IPublishedContent? FindContent(ActionExecutingContext actionExecutingContext)
    {
        using var scope = scopeProvider.CreateScope(autoComplete: true);
        using (umbracoContextFactory.EnsureUmbracoContext())
        {
            var id = Guid.Empty;
            if (actionExecutingContext.ActionArguments.ContainsKey("mediaFolderId"))
            {
                // On failure TryParse leaves id as Guid.Empty, so the check below covers both
                // missing and malformed values.
                Guid.TryParse(actionExecutingContext.ActionArguments.GetValueAsString("mediaFolderId"), out id);
            }

            if (id == Guid.Empty)
            {
                return null;
            }

            return dormeTixContentService.GetHome<IPublishedContent>();
        }
    }

    [HttpGet]
    public IActionResult Index(Guid mediaFolderId)
    {
        using var scope = scopeProvider.CreateScope(autoComplete: true);
        using (var contextReference = umbracoContextFactory.EnsureUmbracoContext())
        {
            var mediaFolderItem = contextReference.UmbracoContext.Media.GetById(mediaFolderId);
            if (mediaFolderItem is null)
            {
                return NotFound();
            }

            // Descendants rather than Children, so icons in nested subfolders also go into the
            // sprite; items without a stored file are skipped below.
            var mediaItems = mediaFolderItem.Descendants().ToList();

            // An empty folder answers 404 rather than an empty sprite.
            if (mediaItems.Count == 0)
            {
                return NotFound();
            }

            var mediaItemsSvg = new List<string>();

            foreach(var mediaItem in mediaItems) {
                // Parse Media Name
                var name = mediaItem.Name;
                if (name is not null) {
                    // For example, "Arrow  Left.svg" becomes "arrow-left": space runs collapse to
                    // one, spaces become hyphens, ".svg" is removed, then it is lower-cased. The
                    // ".svg" removal is case-sensitive and runs before lower-casing, so
                    // "Arrow.SVG" becomes "arrow.svg". SpriteUrl in the icon picker converter
                    // builds its fragment with the same steps, so the two must change together.
                    name =
                        Regex.Replace(name, @"[ ]+", " ")
                            .Replace(" ", "-")
                            .Replace(".svg", "")
                            .ToLowerInvariant();

                    // Get file contents from umbracoFile property
                    var umbracoFile = mediaItem.Value<string>(Constants.Conventions.Media.File);

                    if (umbracoFile != null && mediaFileManager.FileSystem.FileExists(umbracoFile))
                    {
                        var fileStream = mediaFileManager.FileSystem.OpenFile(umbracoFile);
                        // The stream is rewound before the reader consumes all of it as UTF-8.
                        fileStream.Position = 0;
                        using var reader = new StreamReader(fileStream, Encoding.UTF8);
                        var contents = reader.ReadToEnd();
                        try
                        {
                            // ConvertSvgToSymbol throws ArgumentException for blank content, a
                            // blank id (a name of just ".svg" ends up empty), invalid XML or a
                            // root other than svg.
                            mediaItemsSvg.Add(ProcessSymbol(name, contents));
                        }
                        catch (ArgumentException)
                        {
                            // Not a valid SVG: leave it out of the sprite rather than fail the whole folder
                        }
                    }
                }
            }
            // Symbols are joined with CRLF inside a root that declares only the SVG namespace, and
            // the whole document is then minified, which also removes those line breaks. If every
            // item was skipped, the result is an empty svg element rather than a 404.
            var svgDocument = SvgUtils.MinifySvg(@"<svg xmlns=""http://www.w3.org/2000/svg"">" + string.Join("\r\n", mediaItemsSvg) + "</svg>");
            return Content(svgDocument, "image/svg+xml");
        }
    }

    /// <summary>
    /// Wraps one file's markup as a symbol with the given id; any exception from SvgUtils reaches
    /// the caller.
    /// </summary>
    public string ProcessSymbol(string name, string contents)
    {
        // Return as block in a sprite

        return SvgUtils.ConvertSvgToSymbol(contents, name);
    }
}
