/*
 * Adds helpers over IPropertyBag2 for enumerating its entries and for reading and writing values
 * through PropertyBagKey objects. A key supplies the stored name and converts each value to native
 * form before storage and back after retrieval.
 */
namespace PaintDotNet.ComponentModel;

internal static class PropertyBag2Extensions
{
    /// <summary>
    /// Yields lazily, reading Count once when enumeration starts, so entries added later are not
    /// visited; each value is looked up by name, not by index.
    /// </summary>
    public static IEnumerable<KeyValuePair<string, object>> AsEnumerable(this IPropertyBag2 propertyBag)
    {
        int count = propertyBag.Count;
        for (int i = 0; i < count; ++i)
        {
            string key = propertyBag.GetName(i);
            object value = propertyBag.GetValue(key);
            yield return KeyValuePairUtil.Create(key, value);
        }
    }

    public static void Set(this IPropertyBag2 propertyBag, PropertyBagKey key, object value)
    {
        propertyBag.Set(key.Name, key.ToNative(value));
    }

    public static void Set<T>(this IPropertyBag2 propertyBag, PropertyBagKey<T> key, T value)
    {
        propertyBag.Set(key.Name, key.ToNative(value));
    }

    /// <summary>
    /// Each entry goes through the PropertyBagKey overload of Set, so its key converts the value to
    /// native form first.
    /// </summary>
    public static void SetMany(this IPropertyBag2 propertyBag, IEnumerable<KeyValuePair<PropertyBagKey, object>> entries)
    {
        foreach (var entry in entries)
        {
            propertyBag.Set(entry.Key, entry.Value);
        }
    }

    /// <summary>
    /// String keys carry no converter, so values are stored exactly as given.
    /// </summary>
    public static void SetMany(this IPropertyBag2 propertyBag, IEnumerable<KeyValuePair<string, object>> entries)
    {
        foreach (var entry in entries)
        {
            propertyBag.Set(entry.Key, entry.Value);
        }
    }

    /// <summary>
    /// Returns the stored native value without converting it back; only the generic overload
    /// applies FromNative.
    /// </summary>
    public static object GetValue(this IPropertyBag2 propertyBag, PropertyBagKey key)
    {
        return propertyBag.GetValue(key.Name);
    }

    public static T GetValue<T>(this IPropertyBag2 propertyBag, PropertyBagKey<T> key)
    {
        // The stored native value goes back through the key's conversion.
        return key.FromNative(propertyBag.GetValue(key.Name));
    }
}
