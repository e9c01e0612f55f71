/*
 * Base for objects that carry their own Direct2D factory: it keeps a native factory pointer and a
 * lazily built managed wrapper around it, both guarded by the Sync lock. Callers first staple a
 * factory, either a managed one whose native interface is extracted or a raw pointer, and later
 * ask for it back as a managed handle or a native pointer. Handles given out do not add a
 * reference, so they borrow from the fields, which Dispose releases.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

internal abstract partial class Direct2DFactoryStaplee
    : RefTrackedObject,
      IDirect2DFactoryStaplee,
      IFactoryProperty,
      IInternalImpl
{
    private unsafe ID2D1Factory7* pFactory;
    private IDirect2DFactory? factory;

    protected Direct2DFactoryStaplee()
    {
    }

    protected override unsafe void Dispose(bool disposing)
    {
        ComObject.SafeRelease(ref this.pFactory);
        DisposableUtil.Free(ref this.factory, disposing);
        base.Dispose(disposing);
    }

    public IDirect2DFactory Factory => ((IDirect2DFactoryStaplee)this).TryGetStapledFactory().Ref.NotNull();

    unsafe HRESULT IFactoryProperty.GetFactory(ID2D1Factory7** ppFactory)
    {
        ((IDirect2DFactoryStaplee)this).TryGetStapledFactory(ppFactory);
        // Reports E_NOTIMPL rather than success when no factory has been stapled, so a null output
        // is an expected outcome.
        return *ppFactory == null ? (HRESULT)E.E_NOTIMPL : S.S_OK;
    }

    unsafe void IDirect2DFactoryStaplee.EnsureFactoryStapledTo(IDirect2DFactory factory)
    {
        EnsureFactoryStapledTo(factory, this.Sync, ref this.pFactory);
    }

    unsafe void IDirect2DFactoryStaplee.EnsureFactoryStapledTo(ID2D1Factory7* pFactory)
    {
        EnsureFactoryStapledTo(pFactory, this.Sync, ref this.pFactory);
    }

    unsafe RefHandle<IDirect2DFactory> IDirect2DFactoryStaplee.TryGetStapledFactory()
    {
        return TryGetStapledFactory(this.Sync, ref this.factory, ref this.pFactory);
    }

    unsafe void IDirect2DFactoryStaplee.TryGetStapledFactory(ID2D1Factory7** ppFactory)
    {
        TryGetStapledFactory(ppFactory, this.Sync, ref this.pFactory);
    }

    public static unsafe void EnsureFactoryStapledTo(
        IDirect2DFactory factory,
        object sync,
        ref ID2D1Factory7* pFactoryField)
    {
        lock (sync)
        {
            // Stapling is first-wins: a pointer that is already set is kept. The lock is dropped
            // before the COM work, and the pointer overload takes it again.
            if (pFactoryField != null)
            {
                return;
            }
        }

        using var spComObjectRef = factory.TryCastOrCreateRefUnsafe<IComObjectRef>();

        if (!spComObjectRef.HasRef)
        {
            throw new InternalErrorException();
        }

        ComPtr<ID2D1Factory7> spFactory = default;

        try
        {
            // The native interface comes from the managed factory's COM reference; the local
            // reference is released in the finally block whether or not stapling succeeds.
            spComObjectRef.Ref.GetInterface(&spFactory);
            EnsureFactoryStapledTo(spFactory, sync, ref pFactoryField);
        }
        finally
        {
            spFactory.Dispose();
        }
    }

    public static unsafe RefHandle<IDirect2DFactory> TryGetStapledFactory(
        object sync,
        ref IDirect2DFactory? factoryField,
        ref ID2D1Factory7* pFactoryField)
    {
        lock (sync)
        {
            if (factoryField is not null)
            {
                return new(factoryField, addRef: false);
            }
        }

        ComPtr<ID2D1Factory7> spFactory = default;

        try
        {
            TryGetStapledFactory(spFactory.GetAddressOf(), sync, ref pFactoryField);

            if (!spFactory.IsValid())
            {
                return default;
            }

            using RefHandle<IDirect2DFactory> refTemp = new(ComObjectRef.CreateRef<IDirect2DFactory>(spFactory).NotNull(), takeOwnership: true);

            lock (sync)
            {
                // If another thread published a wrapper first, that one wins and refTemp disposes
                // its own on leaving the using block; otherwise Detach hands ownership to the
                // field.
                factoryField ??= refTemp.Detach();
                return new(factoryField, addRef: false);
            }
        }
        finally
        {
            spFactory.Dispose();
        }
    }

    void IInternalImpl.InternalImplementationOnly() => throw new NotSupportedException();
}
