/*
 * Registers the SvgIconPicker alias as a data editor whose value is stored as a string.
 */
using Umbraco.Cms.Core.PropertyEditors;

namespace DormeTix.PropertyEditors.Editors.SvgIconPicker;

[DataEditor(
    DormeTixPropertyEditorConstants.PropertyEditorAliases.SvgIconPicker,
    ValueType = "STRING",
    ValueEditorIsReusable = true)]
public class SvgIconPicker(IDataValueEditorFactory dataValueEditorFactory)
    : DataEditor(dataValueEditorFactory);
