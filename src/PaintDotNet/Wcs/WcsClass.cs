/*
 * Profile class codes as an int enum, each with an explicit value.
 */
namespace PaintDotNet.Wcs
{
    internal enum WcsClass
    {
        Scanner = 1935896178,
        Monitor = 1835955314,
        Printer = 1886549106,
        Link = 1818848875,
        ColorSpace = 1936744803,
        Abstract = 1633842036,
        Named = 1852662636,
        Camp = 1667329392,
        Gmmp = 1735224688
    }
}
