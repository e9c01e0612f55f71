using System.Runtime.InteropServices;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Direct2D1;

internal sealed partial class DeviceEffectImplFactoryTrampoline
{
    public unsafe DeviceEffectImplFactoryTrampoline(DeviceEffectImplFactory effectImplFactory)
    {
        Validate.IsNotNull(effectImplFactory, nameof(effectImplFactory));
        this.effectImplFactory = effectImplFactory;
        this.createEffectDelegate = CreateEffect;
    }

    /// <summary>
    /// The native PD2D1_EFFECT_FACTORY that calls <see cref="CreateEffect"/>; valid while this
    /// trampoline is alive.
    /// </summary>
    public nint FunctionPointer => Marshal.GetFunctionPointerForDelegate(this.createEffectDelegate);
}
