namespace PaintDotNet.Imaging;

public readonly partial struct VendorID
{
    /// <summary>
    /// The older vendor struct (Vendor), which the older metadata coders pass, names a vendor by
    /// the same GUID.
    /// </summary>
    public static implicit operator VendorID(Vendor vendor) => new(vendor.Guid);
}
