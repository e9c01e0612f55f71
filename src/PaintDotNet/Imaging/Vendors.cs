/*
 * Two vendor identifiers, each get returning a new Vendor over a fixed Guid; Vendor.GetName finds
 * these names by reflection.
 */
namespace PaintDotNet.Imaging
{
    public static class Vendors
    {
        public static Vendor Microsoft => new Vendor(new(0xf0e749ca, 0xedef, 0x4589, 0xa7, 0x3a, 0xee, 0x0e, 0x62, 0x6a, 0x2a, 0x2b));

        public static Vendor MicrosoftBuiltIn => new Vendor(new(0x257a30fd, 0x06b6, 0x462b, 0xae, 0xa4, 0x63, 0xf7, 0x0b, 0x86, 0xe5, 0x33));
    }
}
