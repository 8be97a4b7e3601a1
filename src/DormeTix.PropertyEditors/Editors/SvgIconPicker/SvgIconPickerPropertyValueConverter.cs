/*
 * Converts an SVG icon picker value, a numeric media id, into one of three outputs chosen by the
 * data type's "returnFormat" setting. The options are the minified SVG markup, a sprite URL whose
 * fragment names the icon's symbol, or the media item's relative URL. SpriteUrl derives that
 * fragment with the same name rules the sprite controller uses for symbol ids. Output needs a
 * current Umbraco context with a media cache. Without one, or for missing, non-numeric, unknown or
 * unresolvable input, the result is null.
 */
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Umbraco.Cms.Core;
using Umbraco.Cms.Core.Composing;
using Umbraco.Cms.Core.IO;
using Umbraco.Cms.Core.Models.PublishedContent;
using Umbraco.Cms.Core.PropertyEditors;
using Umbraco.Cms.Core.Web;
using Umbraco.Extensions;
using DormeTix.PropertyEditors.Helpers;

namespace DormeTix.PropertyEditors.Editors.SvgIconPicker;

public class SvgIconPickerPropertyValueConverter : IPropertyValueConverter, IDiscoverable
{
    private readonly IUmbracoContextAccessor _umbracoContextAccessor;
    private readonly MediaFileManager _mediaFileManager;

    public SvgIconPickerPropertyValueConverter(IUmbracoContextAccessor umbracoContextAccessor,
        MediaFileManager mediaFileManager)
    {
        _umbracoContextAccessor = umbracoContextAccessor;
        _mediaFileManager = mediaFileManager;
    }

    public bool IsConverter(IPublishedPropertyType propertyType)
        => propertyType.EditorAlias.Equals(DormeTixPropertyEditorConstants.PropertyEditorAliases.SvgIconPicker);

    public Type GetPropertyValueType(IPublishedPropertyType propertyType)
        => typeof(string);

    public bool? IsValue(object? value, PropertyValueLevel level) => !string.IsNullOrWhiteSpace(value?.ToString());
    /// <summary>
    /// Cached at Elements level, unlike the Element level the other converters here use.
    /// </summary>
    public PropertyCacheLevel GetPropertyCacheLevel(IPublishedPropertyType propertyType) =>
        PropertyCacheLevel.Elements;

    public object? ConvertSourceToIntermediate(IPublishedElement? owner, IPublishedPropertyType propertyType, object? source, bool preview)
        => source;

    public object? ConvertIntermediateToObject(IPublishedElement? owner, IPublishedPropertyType propertyType,
        PropertyCacheLevel referenceCacheLevel, object? inter,
        bool preview)
    {
        var returnFormat = "svgContent";

        // Defaults to "svgContent". If the key exists but its value is not a string, the as-cast
        // gives null, the switch falls to default, and the result is null.
        var configurationObject = propertyType.DataType.ConfigurationAs<Dictionary<string,object>>();
        if (configurationObject != null && configurationObject.ContainsKey("returnFormat"))
        {
            returnFormat = configurationObject.GetValue("returnFormat") as string;
        }

        if (!_umbracoContextAccessor.TryGetUmbracoContext(out var umbracoContext))
        {
            return null;
        }

        if (umbracoContext.Media is null)
        {
            return null;
        }

        // Return early if empty
        if (inter is null)
        {
            return null;
        }

        // The stored value must be an integer media id; any other text, such as a GUID, yields
        // null.
        if (int.TryParse(inter.ToString(), out var mediaItemId) is false)
        {
            return null;
        }

        var mediaItem = umbracoContext.Media.GetById(mediaItemId);

        if (mediaItem is null)
        {
            return null;
        }

        // Any format other than these three, including null from the cast above, returns null.
        switch (returnFormat)
        {
            case "svgContent":
                return FileContents(mediaItem);
            case "svgSprite":
                return SpriteUrl(mediaItem);
            case "url":
                return mediaItem.Url(mode: UrlMode.Relative);
            default:
                return null;
        }
    }

    /// <summary>
    /// Reads the file named by umbracoFile from the media file system and returns it minified. A
    /// missing path or file gives null, as does content that fails XML parsing.
    /// </summary>
    private string? FileContents(IPublishedContent mediaItem)
    {
        var umbracoFile = mediaItem.Value<string>(Constants.Conventions.Media.File);
        string? result;
        // Get file contents from umbracoFile property
        if (umbracoFile != null && _mediaFileManager.FileSystem.FileExists(umbracoFile))
        {
            var fileStream = _mediaFileManager.FileSystem.OpenFile(umbracoFile);
            fileStream.Position = 0;
            using var reader = new StreamReader(fileStream, Encoding.UTF8);
            try
            {
                result = SvgUtils.MinifySvg(reader.ReadToEnd());
            }
            catch (XmlException)
            {
                // Not well-formed SVG: no value rather than a broken page
                return null;
            }
        }
        else
        {
            return null;
        }

        return result;
    }

    /// <summary>
    /// Builds "/svg-sprite/{stamp}/{folder key}.svg#{symbol id}" and returns null for an item with
    /// no parent.
    /// </summary>
    private string? SpriteUrl(IPublishedContent mediaItem)
    {
        var parent = mediaItem.Parent();
        if (parent is null)
        {
            return null;
        }

        // Same steps as the sprite controller's symbol ids, so "Arrow  Left.svg" gives the
        // fragment "arrow-left".
        var mediaItemName =
            Regex.Replace(mediaItem.Name, @"[ ]+", " ")
                .Replace(" ", "-")
                .Replace(".svg", "")
                .ToLowerInvariant();

        // The stamp is the Unix seconds of the most recently updated child of the folder, so an
        // edit that moves that date changes the URL. Only when no children come back does the
        // parent's integer id remain as the stamp.
        var folderUpdatedAtString = parent.Id.ToString();
        var lastUpdatedChild = parent.Children()?.OrderByDescending(x => x.UpdateDate).FirstOrDefault();
        if (lastUpdatedChild is not null)
        {
            folderUpdatedAtString = ToUnixTime(lastUpdatedChild.UpdateDate);
        }

        return $"/svg-sprite/{folderUpdatedAtString}/{parent.Key}.svg#{mediaItemName}";
    }

    /// <summary>
    /// ToUniversalTime treats an Unspecified-kind value as local time before converting it.
    /// </summary>
    private string ToUnixTime(DateTime dateTime)
    {
        var dto = new DateTimeOffset(dateTime.ToUniversalTime());
        return dto.ToUnixTimeSeconds().ToString();
    }
}
