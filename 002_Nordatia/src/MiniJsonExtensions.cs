/*
 * Wraps MiniJSON: serializes a dictionary, or casts the result of Deserialize to a list or
 * dictionary, so a JSON root of another type throws InvalidCastException.
 */
using System.Collections.Generic;

public static class MiniJsonExtensions
{
    public static string toJson(this Dictionary<string, object> obj)
    {
        return MiniJSON.Json.Serialize(obj);
    }

    public static List<object> listFromJson(this string json)
    {
        return (List<object>) MiniJSON.Json.Deserialize(json);
    }

    public static Dictionary<string, object> dictionaryFromJson(this string json)
    {
        return (Dictionary<string, object>) MiniJSON.Json.Deserialize(json);
    }
}
