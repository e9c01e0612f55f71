namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// A resource that belongs to a render target's device (brush, layer, mesh, bitmap) and can be
    /// used only with render targets of that device. It adds nothing to the resource's members: the
    /// factory that made it is all its proxies forward.
    /// </summary>
    public interface IDeviceResource
        : IDirect2DResource
    {
    }
}
