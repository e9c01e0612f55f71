/*
 * Converts an IptcPropertyItem to and from a one-line text form: <key="…" keyType="…"
 * valueType="…" valueData="…">. The two type fields are the integer enum values written in
 * invariant culture. valueData is Base64 of the value's bytes. Strings are stored as UTF-8. String
 * arrays use a little-endian layout: an int32 count, then, for each string, an int32 byte length
 * followed by its UTF-8 bytes. TryDeserialize wraps Deserialize and returns null on ordinary
 * failures.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using System.Buffers;
using System.Buffers.Binary;
using System.Text;
using CommunityToolkit.HighPerformance.Buffers;

namespace PaintDotNet.Imaging;

/// <summary>
/// Provides a serialization mechanism for the <see cref="IptcPropertyItem"/> class.
/// </summary>
public static class IptcPropertyItemSerializer
{
    /// <summary>
    /// These attribute names are shared by Serialize and GetProperty, so changing one alters the
    /// format, and blobs written with the old name no longer parse.
    /// </summary>
    private const string KeyPropertyName = "key";
    private const string KeyTypePropertyName = "keyType";
    private const string ValueTypePropertyName = "valueType";
    private const string ValueDataPropertyName = "valueData";

    internal static IptcPropertyItem? TryDeserialize(string blob)
    {
        try
        {
            return IptcPropertyItemSerializer.Deserialize(blob);
        }
        catch (Exception ex)
        {
            // Critical exceptions are rethrown. Any other parse failure, such as a bad integer,
            // bad Base64 or an unknown value type, becomes null.
            if (ex.IsCriticalException())
            {
                throw;
            }

            return null;
        }
    }

    /// <summary>
    /// Deserialize a given serialized <see cref="IptcPropertyItem"/> instance.
    /// </summary>
    /// <param name="blob">The serialized blob.</param>
    /// <returns>The deserialized <see cref="IptcPropertyItem"/>.</returns>
    public static IptcPropertyItem Deserialize(string blob)
    {
        Validate.IsNotNull(blob, nameof(blob));

        // Each attribute is found by name on its own, so the order of attributes in the blob does
        // not matter. Only the first match of each is used.
        string id = GetProperty(blob, KeyPropertyName);
        string keyTypeStr = GetProperty(blob, KeyTypePropertyName);
        string valueTypeStr = GetProperty(blob, ValueTypePropertyName);
        string dataStr = GetProperty(blob, ValueDataPropertyName);

        IptcPropertyKeyType keyType = (IptcPropertyKeyType)int.Parse(keyTypeStr, System.Globalization.CultureInfo.InvariantCulture);
        IptcPropertyKey key = new(id, keyType);
        IptcValue value;

        IptcValueType valueType = (IptcValueType)int.Parse(valueTypeStr, System.Globalization.CultureInfo.InvariantCulture);
        byte[] data = DecodeValueData(dataStr);
        if (valueType == IptcValueType.ByteArray)
        {
            value = new IptcByteArrayValue(data);
        }
        else if (valueType == IptcValueType.String)
        {
            string str = Encoding.UTF8.GetString(data);
            value = new IptcStringValue(str);
        }
        else if (valueType == IptcValueType.StringArray)
        {
            // The layout here must match the one Serialize writes for string arrays: an int32
            // count, then a length and UTF-8 bytes for each string.
            ReadOnlySequence<byte> dataSequence = new(data);
            SequenceReader<byte> reader = new(dataSequence);

            int count = BinaryPrimitives.ReadInt32LittleEndian(reader.UnreadSpan);
            reader.Advance(4);
            // Each string needs at least its 4-byte length prefix, so the count cannot exceed
            // Remaining / 4. For example, a 12-byte payload leaves 8 bytes after the count, so a
            // count of 3 throws FormatException.
            if (count < 0 || (count > reader.Remaining / 4))
            {
                throw new FormatException($"The string count ({count}) is not possible for {reader.Remaining} bytes of data");
            }

            string[] strings = new string[count];

            for (int i = 0; i < count; ++i)
            {
                int strLength = BinaryPrimitives.ReadInt32LittleEndian(reader.UnreadSpan);
                reader.Advance(4);
                string str = Encoding.UTF8.GetString(reader.UnreadSpan.Slice(0, strLength));
                reader.Advance(strLength);
                strings[i] = str;
            }

            value = new IptcStringArrayValue(strings);
        }
        else
        {
            // An unrecognized valueType throws, which TryDeserialize turns into null.
            throw new InvalidOperationException($"Unsupported {nameof(IptcValueType)} value: {valueType}");
        }

        return new(key, value);
    }

    /// <summary>
    /// Serialize a given <see cref="IptcPropertyItem"/> instance.
    /// </summary>
    /// <param name="propertyItem">The item to serialize.</param>
    /// <returns>The serialized blob.</returns>
    public static string Serialize(IptcPropertyItem propertyItem)
    {
        Validate.IsNotNull(propertyItem, nameof(propertyItem));

        IptcPropertyKey key = propertyItem.Key;
        IptcValue iptcValue = propertyItem.Value;
        IptcValueType valueType = iptcValue.Type;
        string dataStr;

        if (valueType == IptcValueType.ByteArray)
        {
            IptcByteArrayValue iptcByteArrayValue = (IptcByteArrayValue)iptcValue;
            dataStr = EncodeValueData(iptcByteArrayValue.AsSpan());
        }
        else if (valueType == IptcValueType.String)
        {
            IptcStringValue iptcStringValue = (IptcStringValue)iptcValue;
            byte[] blobData = Encoding.UTF8.GetBytes(iptcStringValue.Value);
            dataStr = EncodeValueData(blobData);
        }
        else if (valueType == IptcValueType.StringArray)
        {
            IptcStringArrayValue iptcStringArrayValue = (IptcStringArrayValue)iptcValue;
            IReadOnlyList<string> strings = iptcStringArrayValue.Value;

            using PooledNativeList<int> lengths = PooledNativeList<int>.Get();
            lengths.Count = strings.Count;
            int sizeInBytes = checked(4 + (4 * strings.Count));

            for (int i = 0, n = strings.Count; i < n; ++i)
            {
                string str = strings[i];

                int strLength = Encoding.UTF8.GetByteCount(str);
                sizeInBytes = checked(sizeInBytes + strLength);

                lengths[i] = strLength;
            }

            using ArrayPoolBufferWriter<byte> buffer = new(sizeInBytes);
            // The count is written first, then each length prefix before its bytes. This is the
            // order Deserialize reads them in.
            BinaryPrimitives.WriteInt32LittleEndian(buffer.GetSpan(4), strings.Count);
            buffer.Advance(4);

            for (int i = 0, n = strings.Count; i < n; ++i)
            {
                string str = strings[i];

                int strLength = lengths[i];

                BinaryPrimitives.WriteInt32LittleEndian(buffer.GetSpan(4), strLength);
                buffer.Advance(4);

                Encoding.UTF8.GetBytes(str.AsSpan(), buffer.GetSpan(strLength));
                buffer.Advance(strLength);
            }

            dataStr = EncodeValueData(buffer.WrittenSpan);
        }
        else
        {
            throw new InvalidOperationException($"Unsupported {nameof(IptcValueType)} value: {valueType}");
        }

        // The key ID is written as is. GetProperty stops at the next quote, so an ID containing
        // '"' would not read back intact.
        return FormattableString.Invariant(
            $"<{KeyPropertyName}=\"{key.ID}\" {KeyTypePropertyName}=\"{(int)key.KeyType}\" {ValueTypePropertyName}=\"{(int)valueType}\" {ValueDataPropertyName}=\"{dataStr}\">");
    }

    private static byte[] DecodeValueData(string data)
    {
        return Convert.FromBase64String(data);
    }

    /// <summary>
    /// Base64 without line breaks keeps the whole blob on one line and free of quote characters.
    /// </summary>
    private static string EncodeValueData(ReadOnlySpan<byte> data)
    {
        return Convert.ToBase64String(data, Base64FormattingOptions.None);
    }

    /// <summary>
    /// Returns the text between `name="` and the next '"'. The search is ordinal and
    /// case-sensitive.
    /// </summary>
    private static string GetProperty(string blob, string propertyName)
    {
        string propertyNameTag = propertyName + '=' + '"';
        int keyStrStartIndex = blob.IndexOf(propertyNameTag, StringComparison.Ordinal) + propertyNameTag.Length;
        int keyStrEndIndex = blob.IndexOf('"', keyStrStartIndex);
        return blob.Substring(keyStrStartIndex, keyStrEndIndex - keyStrStartIndex);
    }
}
