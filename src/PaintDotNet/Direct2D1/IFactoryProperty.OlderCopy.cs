/*
 * Interfaces for objects that expose their owning factory.
 */
namespace PaintDotNet.Direct2D1
{
    public interface IFactoryProperty
    {
        public IDirect2DFactory Factory { get; }
    }

    public interface IFactoryProperty1
        : IFactoryProperty
    {
        /// <summary>
        /// Hides the base property, returning the version-1 factory type.
        /// </summary>
        new public IDirect2DFactory1 Factory { get; }
    }
}
