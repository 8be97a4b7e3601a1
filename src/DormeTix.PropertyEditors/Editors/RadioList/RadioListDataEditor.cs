/*
 * Registers the RadioList alias as a data editor whose value is stored as a string.
 */
using Umbraco.Cms.Core.PropertyEditors;

namespace DormeTix.PropertyEditors.Editors.RadioList;

[DataEditor(
    DormeTixPropertyEditorConstants.PropertyEditorAliases.RadioList,
    ValueType = "STRING",
    ValueEditorIsReusable = true)]
public class RadioListDataEditor(IDataValueEditorFactory dataValueEditorFactory)
    : DataEditor(dataValueEditorFactory);
