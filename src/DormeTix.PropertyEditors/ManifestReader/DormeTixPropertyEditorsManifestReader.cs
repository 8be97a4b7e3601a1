/*
 * Supplies Umbraco with one package manifest whose only extension is a backoffice entry point
 * loading index.js from the package path. The version comes from DormeTixPropertyEditorsVersion
 * without build metadata, or "0.0.0" when that is null, and telemetry is allowed.
 */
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
            new { type = "backofficeEntryPoint", alias = $"{DormeTixPropertyEditorConstants.ManifestAliasPrefix}EntryPoint", name = $"{DormeTixPropertyEditorConstants.ManifestNamePrefix}EntryPoint", js = $"{DormeTixPropertyEditorConstants.PackagePathRoot}index.js" }
        ];

        var manifest = new PackageManifest
        {
            Id = DormeTixPropertyEditorConstants.ProjectNamespace,
            Name = DormeTixPropertyEditorConstants.ProjectName,
            Version = DormeTixPropertyEditorsVersion.SemanticVersion?.ToSemanticStringWithoutBuild() ?? "0.0.0",
            AllowTelemetry = true,
            Extensions = extensions.ToArray()
        };

        // The manifest is built synchronously and returned as a completed task holding a single
        // item.
        return Task.FromResult(manifest.AsEnumerableOfOne());
    }
}
