/*
 * Hands values of RadioList-alias properties through unchanged as strings, cached at Element
 * level.
 */
using Umbraco.Cms.Core.Composing;
using Umbraco.Cms.Core.Models.PublishedContent;
using Umbraco.Cms.Core.PropertyEditors;

namespace DormeTix.PropertyEditors.Editors.RadioList;

public class RadioListPropertyValueConverter : IPropertyValueConverter, IDiscoverable
{
    public bool IsConverter(IPublishedPropertyType propertyType)
        => propertyType.EditorAlias.Equals(DormeTixPropertyEditorConstants.PropertyEditorAliases.RadioList);

    public Type GetPropertyValueType(IPublishedPropertyType propertyType)
        => typeof(string);

    /// <summary>
    /// Null or whitespace-only values count as no value, so the property reads as empty.
    /// </summary>
    public bool? IsValue(object? value, PropertyValueLevel level) => !string.IsNullOrWhiteSpace(value?.ToString());
    public PropertyCacheLevel GetPropertyCacheLevel(IPublishedPropertyType propertyType) =>
        PropertyCacheLevel.Element;

    /// <summary>
    /// Neither stage parses anything: the stored value comes back exactly as held, so the declared
    /// string type relies on the stored value already being text.
    /// </summary>
    public object? ConvertSourceToIntermediate(IPublishedElement? owner, IPublishedPropertyType propertyType, object? source, bool preview)
        => source;

    public object? ConvertIntermediateToObject(IPublishedElement? owner, IPublishedPropertyType propertyType,
        PropertyCacheLevel referenceCacheLevel, object? inter,
        bool preview)
    {
        return inter;
    }
}
