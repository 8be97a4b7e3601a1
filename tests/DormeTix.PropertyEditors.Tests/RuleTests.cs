using System.Net;
using DormeTix.PropertyEditors.Editors.KeyValuePair;
using DormeTix.PropertyEditors.Helpers;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Testing;
using Xunit;

namespace DormeTix.PropertyEditors.Tests;

[Collection(nameof(SiteFixture))]
public class IconListRuleTests(SiteFixture site)
{
    [Fact]
    public async Task IconListAnswers404ForAnUnknownFolderAndAnEmptyListForAnEmptyFolder()
    {
        const string route = "/umbraco/management/api/v1/dormetix/property-editors/svg-icon-picker/icons/";

        Assert.Equal(HttpStatusCode.NotFound, (await site.Api.GetAsync(route + Guid.NewGuid())).StatusCode);
        Assert.Equal("[]", await site.Api.GetStringAsync(route + site.EmptyFolderKey));
    }
}

public class KeyValuePairConverterRuleTests
{
    [Fact]
    public void InvalidJsonIsLoggedAndGivesAnEmptyList()
    {
        var logger = new FakeLogger<KeyValuePairPropertyValueConverter>();

        var value = new KeyValuePairPropertyValueConverter(logger)
            .ConvertIntermediateToObject(null, null!, default, "{not json", false);

        Assert.Empty(Assert.IsType<List<Models.KeyValuePair>>(value));
        Assert.Equal(LogLevel.Error, logger.LatestRecord.Level);
    }
}

public class SvgUtilsRuleTests
{
    [Fact]
    public void ConvertSvgToSymbolKeepsViewBoxWidthAndHeight()
    {
        var symbol = SvgUtils.ConvertSvgToSymbol(
            """<svg xmlns="http://www.w3.org/2000/svg" viewBox="0 0 8 8" width="8" height="4" class="x"><path d="M0 0h8"/></svg>""", "line");

        Assert.Equal("""<symbol id="line" viewBox="0 0 8 8" width="8" height="4" xmlns="http://www.w3.org/2000/svg"><path d="M0 0h8" /></symbol>""", symbol);
    }

    [Fact]
    public void ConvertSvgToSymbolRefusesEmptyContentNoIdInvalidXmlAndAnotherRoot()
    {
        Assert.Throws<ArgumentException>("svgContent", () => SvgUtils.ConvertSvgToSymbol(" ", "id"));
        Assert.Throws<ArgumentException>("symbolId", () => SvgUtils.ConvertSvgToSymbol("<svg/>", ""));
        Assert.IsType<System.Xml.XmlException>(Assert.Throws<ArgumentException>(() => SvgUtils.ConvertSvgToSymbol("<svg>", "id")).InnerException);
        Assert.Throws<ArgumentException>(() => SvgUtils.ConvertSvgToSymbol("<g/>", "id"));
    }

    [Fact]
    public void MinifySvgRemovesCommentsMetadataAndHiddenElementsAndShortensColours()
    {
        var svg = SvgUtils.MinifySvg("""
            <svg xmlns="http://www.w3.org/2000/svg" xml:space="preserve" class="">
              <!-- comment -->
              <metadata>made by hand</metadata>
              <g style="display:none"><path d="M1 1"/></g>
              <path opacity="0" d="M2 2"/>
              <rect style="opacity: 0" />
              <path fill="#AABBCC" stroke="#123456" d="M3 3"/>
              <path style="fill-opacity:0;stroke:#000" d="M4 4"/>
            </svg>
            """);

        Assert.Equal("""<?xml version="1.0" encoding="utf-16"?><svg xmlns="http://www.w3.org/2000/svg"><path fill="#abc" stroke="#123456" d="M3 3" /><path style="fill-opacity:0;stroke:#000" d="M4 4" /></svg>""", svg);
    }
}
