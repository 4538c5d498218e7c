using Newtonsoft.Json;

/// <summary>
/// Reads JSON text into objects: fields match the JSON keys, unknown keys are skipped, and
/// numbers are taken as text where the field is a string.
/// </summary>
public static class ReadFileTool
{
    public static T JsonToClass<T>(string json)
    {
        return JsonConvert.DeserializeObject<T>(json);
    }

    /// <summary>
    /// The text is a JSON array of T.
    /// </summary>
    public static T[] JsonToClasses<T>(string json)
    {
        return JsonConvert.DeserializeObject<T[]>(json);
    }
}
