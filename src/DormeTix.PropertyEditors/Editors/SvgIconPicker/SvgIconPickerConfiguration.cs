/*
 * Holds the picker's media folder selection and a return format defaulting to "svgContent".
 */
using System.Text.Json.Nodes;

namespace DormeTix.PropertyEditors.Editors.SvgIconPicker;

public class SvgIconPickerConfiguration
{
    public JsonArray? MediaFolder { get; set; }

    public string ReturnFormat { get; set; } = "svgContent";
}
