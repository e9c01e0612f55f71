namespace PaintDotNet.SystemLayer
{
    internal enum VisualStyleCategory
        : int
    {
        /// <summary>
        /// Values follow the VSCATEGORY constants; Other also covers the Aero Lite category.
        /// </summary>
        Classic = 0x00000000, // VSCATEGORY_CLASSIC
        Aero = 0x00000001, // VSCATEGORY_AERO
        Other = 0x00000002, // VSCATEGORY_AEROLITE or VSCATEGORY_OTHER
    }
}
