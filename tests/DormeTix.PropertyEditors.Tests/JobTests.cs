using System.Net;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;
using Umbraco.Cms.Core.Models.PublishedContent;
using Umbraco.Cms.Core.Services;
using Umbraco.Cms.Core.Web;
using Umbraco.Extensions;
using Xunit;

namespace DormeTix.PropertyEditors.Tests;

[Collection(nameof(SiteFixture))]
public class JobTests(SiteFixture site)
{
    private T? PublishedValue<T>(string alias)
    {
        using var context = site.Services.GetRequiredService<IUmbracoContextFactory>().EnsureUmbracoContext();
        return context.UmbracoContext.Content!.GetById(site.HomeKey)!.Value<T>(alias);
    }

    [Fact]
    public async Task Job1_PackageManifestListsThePackageWithItsVersionAndEntryPoint()
    {
        var manifests = JsonNode.Parse(await site.Api.GetStringAsync("/umbraco/management/api/v1/manifest/manifest/private"))!.AsArray();

        var manifest = manifests.Single(m => (string?)m!["id"] == "DormeTix.PropertyEditors")!;
        Assert.Equal("1.0.0", (string?)manifest["version"]);
        var entryPoint = (string)manifest["extensions"]![0]!["js"]!;
        Assert.Equal("/App_Plugins/dormetix-propertyeditors/index.js", entryPoint);
        Assert.Contains("export const onInit", await site.CreateClient().GetStringAsync(entryPoint));
    }

    [Fact]
    public void Job2_DropdownPublishesThePickedOption() => Assert.Equal("large", PublishedValue<string>("dropdown"));

    [Fact]
    public void Job3_RadioListPublishesThePickedOption() => Assert.Equal("blue", PublishedValue<string>("radioList"));

    [Fact]
    public void Job4_KeyValuePairPublishesTheRows()
    {
        var pairs = PublishedValue<List<Models.KeyValuePair>>("keyValuePairs")!;

        Assert.Equal(["a1:Colour=blue", "b2:Size=large"], pairs.Select(p => $"{p.Id}:{p.Label}={p.Value}"));
    }

    [Fact]
    public void Job5_SvgIconPickerPublishesEachReturnFormat()
    {
        Assert.Equal("""<?xml version="1.0" encoding="utf-16"?><svg xmlns="http://www.w3.org/2000/svg" viewBox="0 0 24 24"><path fill="#f00" d="M12 4l8 8H4z" /></svg>""",
            PublishedValue<string>("icon"));
        Assert.Matches($@"^/svg-sprite/\d+/{site.IconFolderKey}\.svg#arrow-up$", PublishedValue<string>("iconSprite"));
        Assert.Matches(@"^/media/\w+/arrow-up\.svg$", PublishedValue<string>("iconUrl"));
        Assert.Null(PublishedValue<string>("brokenIcon"));

        using (var context = site.Services.GetRequiredService<IUmbracoContextFactory>().EnsureUmbracoContext())
        {
            Assert.All(context.UmbracoContext.Content!.GetById(site.EmptyItemKey)!.Properties, p => Assert.False(p.HasValue()));
        }
        site.SaveIcon(site.Services.GetRequiredService<IMediaService>().GetById(site.ArrowUpId)!,
            """<svg xmlns="http://www.w3.org/2000/svg" viewBox="0 0 24 24"><path fill="#0000FF" d="M12 4l8 8H4z"/></svg>""");
        Assert.Contains("fill=\"#00f\"", PublishedValue<string>("icon"));
    }

    [Fact]
    public async Task Job6_IconListAnswersTheFolderItems()
    {
        var icons = JsonNode.Parse(await site.Api.GetStringAsync(
            $"/umbraco/management/api/v1/dormetix/property-editors/svg-icon-picker/icons/{site.IconFolderKey}"))!.AsArray();

        Assert.Equal(["Arrow Up", "check"], icons.Select(i => (string?)i!["name"]));
        Assert.All(icons, i => Assert.Equal("svg", (string?)i!["extension"]));
    }

    [Fact]
    public async Task Job7_SpriteServesOneSymbolPerIconOfTheFolder()
    {
        var client = site.CreateClient();
        var url = PublishedValue<string>("iconSprite")!;

        var response = (await client.GetAsync(url)).EnsureSuccessStatusCode();

        var sprite = await response.Content.ReadAsStringAsync();
        Assert.Equal("image/svg+xml", response.Content.Headers.ContentType!.MediaType);
        Assert.Contains($"<symbol id=\"{url.Split('#')[1]}\"", sprite);
        Assert.Equal(2, Regex.Count(sprite, "<symbol "));
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync($"/svg-sprite/1/{Guid.NewGuid()}.svg")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await client.GetAsync($"/svg-sprite/1/{site.BrokenFolderKey}.svg")).StatusCode);
    }
}
