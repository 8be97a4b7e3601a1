using Umbraco.Cms.Core.PropertyEditors;

namespace DormeTix.PropertyEditors.Editors.RadioList;

[DataEditor(
    "DormeTix.RadioList",
    ValueType = "STRING",
    ValueEditorIsReusable = true)]
public class RadioListDataEditor(IDataValueEditorFactory dataValueEditorFactory)
    : DataEditor(dataValueEditorFactory);
