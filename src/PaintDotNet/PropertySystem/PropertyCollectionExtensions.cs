/*
 * Extension methods that convert a property collection to and from string name/value pairs. CopyTo
 * appends a pair for each property that supports string get/set. CopyFrom looks up each input name
 * and sets that property from its string.
 */
using System.Collections.Generic;

namespace PaintDotNet.PropertySystem
{
    internal static class PropertyCollectionExtensions
    {
        public static void CopyTo(
            this PropertyCollection properties,
            ICollection<KeyValuePair<string, string>> output)
        {
            foreach (Property property in properties)
            {
                if (property.SupportsGetSetViaString)
                {
                    string value = property.GetStringFromValue();
                    // Output is appended to, not cleared first.
                    output.Add(new KeyValuePair<string, string>(property.Name, value));
                }
            }
        }

        public static void CopyFrom(
            this PropertyCollection properties,
            IEnumerable<KeyValuePair<string, string>> input)
        {
            foreach (KeyValuePair<string, string> nameAndValue in input)
            {
                string name = nameAndValue.Key;
                string value = nameAndValue.Value;
                Property? property = properties[name];

                // Unknown names and properties without string support are skipped silently. If a
                // name repeats in the input, the last value wins.
                if (property is not null && property.SupportsGetSetViaString)
                {
                    // The set happens inside the scope returned by InternalUseAsWritable, which is
                    // disposed right after this single call.
                    using (property.InternalUseAsWritable())
                    {
                        property.SetValueFromString(value);
                    }
                }
            }
        }
    }
}
