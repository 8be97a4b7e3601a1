using System;
using System.Reflection;
using Umbraco.Cms.Core.Semver;

namespace DormeTix.PropertyEditors.Configuration;

/// <summary>
///     Gets the DormeTix.PropertyEditors version.
/// </summary>
public static class DormeTixPropertyEditorsVersion
{
    /// <summary>
    ///     Gets the semantic version of the assembly.
    /// </summary>
    public static Version? AssemblyVersion { get; } = typeof(DormeTixPropertyEditorsVersion).Assembly.GetName().Version;

    /// <summary>
    ///     Gets the file version as per AssemblyFileVersionAttribute.
    /// </summary>
    public static Version? AssemblyFileVersion { get; } = typeof(DormeTixPropertyEditorsVersion).Assembly.GetCustomAttribute<AssemblyFileVersionAttribute>() is { } attr
            ? Version.Parse(attr.Version)
            : AssemblyVersion;

    /// <summary>
    ///     Gets the comment as per AssemblyInformationalVersionAttribute.
    /// </summary>
    public static string? Comment => SemanticVersion?.Prerelease;

    /// <summary>
    ///     Gets the semantic version as per AssemblyInformationalVersionAttribute.
    /// </summary>
    public static SemVersion? SemanticVersion { get; } = typeof(DormeTixPropertyEditorsVersion).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>() is { } attr
            ? SemVersion.Parse(attr.InformationalVersion)
            : AssemblyVersion != null ? new SemVersion(AssemblyVersion) : null;

    /// <summary>
    ///     Gets the semantic version (with no extra-release part).
    /// </summary>
    public static Version? Version { get; } = SemanticVersion is null
            ? AssemblyVersion
            : new Version(
                SemanticVersion.Major,
                SemanticVersion.Minor,
                SemanticVersion.Patch);
}
