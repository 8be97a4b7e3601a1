using Umbraco.Cms.Core.PropertyEditors;

namespace DormeTix.PropertyEditors.Editors.SvgIconPicker;

[DataEditor(
    "DormeTix.SvgIconPicker",
    ValueType = "STRING",
    ValueEditorIsReusable = true)]
public class SvgIconPicker(IDataValueEditorFactory dataValueEditorFactory)
    : DataEditor(dataValueEditorFactory);
