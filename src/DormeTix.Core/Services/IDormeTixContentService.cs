using Umbraco.Cms.Core.Models.PublishedContent;

namespace DormeTix.Core.Services;

public interface IDormeTixContentService
{
    /// <summary>
    ///     Gets the site's home: the first published root content item of type <typeparamref name="T"/>.
    /// </summary>
    T? GetHome<T>() where T : class, IPublishedContent;
}
