/*
 * Registers the KeyValuePair alias as a data editor whose stored value type is JSON.
 */
using Umbraco.Cms.Core.PropertyEditors;

namespace DormeTix.PropertyEditors.Editors.KeyValuePair;

[DataEditor(
    DormeTixPropertyEditorConstants.PropertyEditorAliases.KeyValuePair,
    ValueType = "JSON",
    ValueEditorIsReusable = true)]
public class KeyValuePairDataEditor(IDataValueEditorFactory dataValueEditorFactory)
    : DataEditor(dataValueEditorFactory);
