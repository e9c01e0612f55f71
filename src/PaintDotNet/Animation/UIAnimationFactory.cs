using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Animation;

/// <summary>
/// Makes the Windows Animation (UI Animation) objects behind <see cref="AnimationFactory"/> and
/// the animation service: the animation manager, its timer, the transition factory and the
/// transition library, each created in process (CoCreateInstance) and wrapped by its object
/// reference (<see cref="UIAnimationManager"/>, <see cref="UIAnimationTimer"/>,
/// <see cref="UIAnimationTransitionFactory"/>, <see cref="UIAnimationTransitionLibrary"/>).
/// </summary>
internal sealed class UIAnimationFactory
    : IAnimationFactory
{
    public static UIAnimationFactory Instance { get; } = new UIAnimationFactory();

    private UIAnimationFactory()
    {
    }

    public unsafe IAnimationManager CreateManager()
        => Create<IUIAnimationManager, IAnimationManager>(CLSID.CLSID_UIAnimationManager);

    public unsafe IAnimationTimer CreateTimer()
        => Create<IUIAnimationTimer, IAnimationTimer>(CLSID.CLSID_UIAnimationTimer);

    public unsafe IAnimationTransitionFactory CreateTransitionFactory()
        => Create<IUIAnimationTransitionFactory, IAnimationTransitionFactory>(CLSID.CLSID_UIAnimationTransitionFactory);

    public unsafe IAnimationTransitionLibrary CreateTransitionLibrary()
        => Create<IUIAnimationTransitionLibrary, IAnimationTransitionLibrary>(CLSID.CLSID_UIAnimationTransitionLibrary);

    /// <summary>
    /// The object reference takes its own native reference, so the one created here is released
    /// when this returns.
    /// </summary>
    private static unsafe TInterface Create<TNative, TInterface>(in Guid clsid)
        where TNative : unmanaged, IUnknown.Interface, TerraFX.Interop.INativeGuid
        where TInterface : class, ComponentModel.IObjectRef
    {
        using ComPtr<TNative> spObject = default;
        fixed (Guid* pClsid = &clsid)
        {
            CoCreateInstance(
                pClsid,
                null,
                (uint)CLSCTX.CLSCTX_INPROC_SERVER,
                __uuidof<TNative>(),
                (void**)spObject.GetAddressOf()).ThrowOnError();
        }

        return ComObjectRef.CreateRef<TInterface>(spObject.Get())
            ?? throw new AnimationCreateFailedException();
    }
}
