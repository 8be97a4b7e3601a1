/*
 * Turns the stored JSON of KeyValuePair-alias properties into a list of id, label and value items
 * using Newtonsoft.Json. It falls back to an empty list when there is no value or parsing throws.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Umbraco.Cms.Core.Composing;
using Umbraco.Cms.Core.Models.PublishedContent;
using Umbraco.Cms.Core.PropertyEditors;

namespace DormeTix.PropertyEditors.Editors.KeyValuePair;

public class KeyValuePairPropertyValueConverter : IPropertyValueConverter, IDiscoverable
{
    private ILogger<KeyValuePairPropertyValueConverter> _logger;

    public KeyValuePairPropertyValueConverter(ILogger<KeyValuePairPropertyValueConverter> logger)
    {
        _logger = logger;
    }

    public bool IsConverter(IPublishedPropertyType propertyType)
        => propertyType.EditorAlias.Equals(DormeTixPropertyEditorConstants.PropertyEditorAliases.KeyValuePair);

    public Type GetPropertyValueType(IPublishedPropertyType propertyType)
        => typeof(List<Models.KeyValuePair>);

    /// <summary>
    /// Tests the raw text, so a stored empty array "[]" still counts as a value.
    /// </summary>
    public bool? IsValue(object? value, PropertyValueLevel level) => !string.IsNullOrWhiteSpace(value?.ToString());
    public PropertyCacheLevel GetPropertyCacheLevel(IPublishedPropertyType propertyType) =>
        PropertyCacheLevel.Element;

    public object? ConvertSourceToIntermediate(IPublishedElement? owner, IPublishedPropertyType propertyType, object? source, bool preview)
        => source;

    public object? ConvertIntermediateToObject(IPublishedElement? owner, IPublishedPropertyType propertyType,
        PropertyCacheLevel referenceCacheLevel, object? inter,
        bool preview)
    {
        var defaultValue = new List<Models.KeyValuePair>();

        // A null value gives an empty list rather than null.
        if (inter == null)
        {
            return defaultValue;
        }

        try
        {
            // DeserializeObject can still return null, for instance for the literal text "null";
            // only a thrown exception falls back to the empty list.
            return JsonConvert.DeserializeObject<List<Models.KeyValuePair>>(inter.ToString() ?? "[]");
        }
        catch (Exception ex)
        {
            // Malformed JSON is logged with its exception, and the empty list is returned instead
            // of throwing.
            _logger.LogError(ex, ex.Message);
        }

        return defaultValue;
    }
}
