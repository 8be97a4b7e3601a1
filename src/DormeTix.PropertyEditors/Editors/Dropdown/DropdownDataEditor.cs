/*
 * Registers the Dropdown alias as a data editor whose value is stored as a string.
 */
using Umbraco.Cms.Core.PropertyEditors;

namespace DormeTix.PropertyEditors.Editors.Dropdown;

[DataEditor(
    DormeTixPropertyEditorConstants.PropertyEditorAliases.Dropdown,
    ValueType = "STRING",
    ValueEditorIsReusable = true)]
public class DropdownDataEditor(IDataValueEditorFactory dataValueEditorFactory)
    : DataEditor(dataValueEditorFactory);
