namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// An object made by a version-1 factory (a device, a device context and their resources): the
    /// factory property narrowed to <see cref="IDirect2DFactory1"/>. Implementations answer the
    /// base <see cref="IFactoryProperty.Factory"/> with the same factory.
    /// </summary>
    public interface IFactoryProperty1
        : IFactoryProperty
    {
        new IDirect2DFactory1 Factory { get; }
    }
}
