namespace DormeTix.PropertyEditors;

public static class DormeTixPropertyEditorConstants
{
    public const string ProjectName = "DormeTix PropertyEditors";

    public const string ProjectNamespace = "DormeTix.PropertyEditors";

    public const string ProjectAlias = "dormetix-propertyeditors";

    /// <summary>
    /// Ends with a dot, so "DormeTix.PropertyEditors." plus an alias gives a dotted alias.
    /// </summary>
    public const string ManifestAliasPrefix = $"{ProjectNamespace}.";

    /// <summary>
    /// The trailing space separates the project name from the name that follows it.
    /// </summary>
    public const string ManifestNamePrefix = $"{ProjectName} ";

    /// <summary>
    /// The root path for the package
    /// </summary>
    public const string PackagePathRoot = "/App_Plugins/dormetix-propertyeditors/";

    /// <summary>
    /// The global import map alias, used when injecting the import map into the client.
    /// </summary>
    public const string ImportMapAlias = "@dormetix-propertyeditors";

    /// <summary>
    /// Aliases for the DormeTix.PropertyEditors Property Editors.
    /// </summary>
    public struct PropertyEditorAliases
    {
        /// <summary>
        /// Alias for the Key Value Pair Property Editor.
        /// </summary>
        public const string KeyValuePair = "DormeTix.KeyValuePair";

        /// <summary>
        /// Alias for the Dropdown Property Editor.
        /// </summary>
        public const string Dropdown = "DormeTix.Dropdown";

        /// <summary>
        /// Alias for the Radio List Property Editor.
        /// </summary>
        public const string RadioList = "DormeTix.RadioList";

        /// <summary>
        /// Alias for the SVG Icon Picker Property Editor.
        /// </summary>
        public const string SvgIconPicker = "DormeTix.SvgIconPicker";
    }
}
