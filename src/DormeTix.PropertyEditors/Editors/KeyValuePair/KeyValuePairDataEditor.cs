using Umbraco.Cms.Core.PropertyEditors;

namespace DormeTix.PropertyEditors.Editors.KeyValuePair;

[DataEditor(
    "DormeTix.KeyValuePair",
    ValueType = "JSON",
    ValueEditorIsReusable = true)]
public class KeyValuePairDataEditor(IDataValueEditorFactory dataValueEditorFactory)
    : DataEditor(dataValueEditorFactory);
