using Umbraco.Cms.Core.Models.PublishedContent;
using Umbraco.Cms.Core.PublishedCache;
using Umbraco.Cms.Core.Services.Navigation;

namespace DormeTix.Core.Services;

public class DormeTixContentService(
    IDocumentNavigationQueryService documentNavigationQueryService,
    IPublishedContentCache publishedContentCache) : IDormeTixContentService
{
    public T? GetHome<T>() where T : class, IPublishedContent
    {
        documentNavigationQueryService.TryGetRootKeys(out var rootKeys);

        return rootKeys.Select(key => publishedContentCache.GetById(key)).OfType<T>().FirstOrDefault();
    }
}
