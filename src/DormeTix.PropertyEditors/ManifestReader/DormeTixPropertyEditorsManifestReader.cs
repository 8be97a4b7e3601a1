using System.Collections.Generic;
using System.Threading.Tasks;
using Umbraco.Cms.Core.Manifest;
using Umbraco.Cms.Infrastructure.Manifest;
using Umbraco.Extensions;
using DormeTix.PropertyEditors.Configuration;
using static Umbraco.Cms.Core.Constants;

namespace DormeTix.PropertyEditors;

public class DormeTixPropertyEditorsManifestReader : IPackageManifestReader
{
    public Task<IEnumerable<PackageManifest>> ReadPackageManifestsAsync()
    {
        List<object> extensions =
        [
            new { type = "backofficeEntryPoint", alias = "DormeTix.PropertyEditors.EntryPoint", name = "DormeTix PropertyEditors EntryPoint", js = "/App_Plugins/dormetix-propertyeditors/index.js" }
        ];

        var manifest = new PackageManifest
        {
            Id = "DormeTix.PropertyEditors",
            Name = "DormeTix PropertyEditors",
            Version = DormeTixPropertyEditorsVersion.SemanticVersion?.ToSemanticStringWithoutBuild() ?? "0.0.0",
            AllowTelemetry = true,
            Extensions = extensions.ToArray()
        };

        return Task.FromResult(manifest.AsEnumerableOfOne());
    }
}
