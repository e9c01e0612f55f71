using PaintDotNet.Diagnostics;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// The native half of the stapling helpers: they keep one referenced ID2D1Factory7 in a field
/// guarded by the owner's lock.
/// </summary>
internal abstract partial class Direct2DFactoryStaplee
{
    /// <summary>
    /// Stores the factory in the field (with a reference added) when none is stapled yet; a
    /// factory already stapled is kept and the new one ignored.
    /// </summary>
    public static unsafe void EnsureFactoryStapledTo(
        ID2D1Factory7* pFactory,
        object sync,
        ref ID2D1Factory7* pFactoryField)
    {
        Validate.IsNotNull(pFactory);

        lock (sync)
        {
            if (pFactoryField == null)
            {
                pFactory->AddRef();
                pFactoryField = pFactory;
            }
        }
    }

    /// <summary>
    /// Hands back the stapled factory with a reference added, or null when none is stapled.
    /// </summary>
    public static unsafe void TryGetStapledFactory(
        ID2D1Factory7** ppFactory,
        object sync,
        ref ID2D1Factory7* pFactoryField)
    {
        Validate.IsNotNull(ppFactory);

        lock (sync)
        {
            ID2D1Factory7* pFactory = pFactoryField;

            if (pFactory != null)
            {
                pFactory->AddRef();
            }

            *ppFactory = pFactory;
        }
    }
}
