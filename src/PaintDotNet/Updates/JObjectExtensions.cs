/*
 * Reads required properties from JSON objects in three layers: a token of a given kind, then a
 * string value, then an absolute URI parsed from that string. Each layer throws FormatException,
 * naming the property, when the value is missing or of the wrong kind.
 */
using Newtonsoft.Json.Linq;
using System;

namespace PaintDotNet.Updates;

/// <summary>
/// The required properties of the update manifest's JSON objects; one that is missing or of
/// another kind throws FormatException.
/// </summary>
internal static class JObjectExtensions
{
    public static T GetRequiredProperty<T>(this JObject json, string name)
        where T : JToken
    {
        JToken? token = json[name];

        // A missing property leaves token null, which fails this test just as a token of the wrong
        // kind does.
        if (token is not T value)
        {
            throw new FormatException(token is null
                ? $"The required property '{name}' is missing"
                : $"The property '{name}' is a {token.Type}, not a {typeof(T).Name}");
        }

        return value;
    }

    public static string GetRequiredPropertyString(this JObject json, string name)
    {
        JValue value = json.GetRequiredProperty<JValue>(name);

        // JValue also holds numbers, booleans and JSON null, so a value of 5 is rejected here.
        if (value.Type != JTokenType.String)
        {
            throw new FormatException($"The property '{name}' is a {value.Type}, not a string");
        }

        return (string)value.Value!;
    }

    public static Uri GetRequiredPropertyUri(this JObject json, string name)
    {
        string text = json.GetRequiredPropertyString(name);

        // A relative reference such as "/files/setup.exe" fails here because only absolute forms
        // are accepted.
        if (!Uri.TryCreate(text, UriKind.Absolute, out Uri? uri))
        {
            throw new FormatException($"The property '{name}' is not an absolute address: '{text}'");
        }

        return uri;
    }
}
