/*
 * IPTC value kinds (raw bytes, one string, or a string array) with fixed numeric values.
 */
namespace PaintDotNet.Imaging
{
    public enum IptcValueType
    {
        ByteArray = 0,
        String = 1,
        StringArray = 2,
    }
}
