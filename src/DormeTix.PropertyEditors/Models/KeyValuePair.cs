/*
 * One entry of a key-value list, mapped to the JSON names id, label and value, each defaulting to
 * an empty string.
 */
using Newtonsoft.Json;

namespace DormeTix.PropertyEditors.Models;

public class KeyValuePair
{
    [JsonProperty("id")]
    public string Id { get; set; } = string.Empty;

    [JsonProperty("label")]
    public string Label { get; set; } = string.Empty;

    [JsonProperty("value")]
    public string Value { get; set; } = string.Empty;
}
