/*
 * Bridges Direct2D custom-effect property callbacks to a managed marshaler.
 * EffectPropertyTrampoline holds the marshaler, the property's index and type, and the get and set
 * delegates. Each subclass implements the native get and set callbacks for one family of property
 * types: plain values, interface references, or blobs. Each callback resolves the effect with
 * GetAsEffectImpl and forwards to the marshaler with the stored index and type, turning an
 * exception raised there into that exception's HResult.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using System;
using System.Diagnostics;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal abstract partial class EffectPropertyTrampoline
    {
        /// <summary>
        /// Standard COM HRESULTs shared with the subclasses.
        /// </summary>
        protected const int E_POINTER = unchecked((int)0x80004003);
        protected const int E_INVALIDARG = unchecked((int)0x80070057);

        private readonly IEffectImplPropertyMarshaler m_marshaler;
        private readonly int m_index;
        private readonly PropertyType m_type;
        private readonly PropertyGetDelegate m_getProperty;
        private readonly PropertySetDelegate m_setProperty;

        /// <summary>
        /// Native get signature: the effect, a destination buffer, its capacity in bytes, and an
        /// out-pointer for the size of the value.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private unsafe delegate int PropertyGetDelegate(IUnknown* pEffect, byte* pData, uint dataSize, uint* pActualSize);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private unsafe delegate int PropertySetDelegate(IUnknown* pEffect, byte* pData, uint dataSize);

        /// <summary>
        /// Implemented once per property family by the subclasses below.
        /// </summary>
        protected abstract unsafe int OnGetProperty(IUnknown* pEffect, byte* pData, uint dataSize, uint* pActualSize);
        protected abstract unsafe int OnSetProperty(IUnknown* pEffect, byte* pData, uint dataSize);

        protected IEffectImplPropertyMarshaler Marshaler => m_marshaler;

        protected int Index => m_index;

        protected PropertyType Type => m_type;
    }

    /// <summary>
    /// Handles fixed-format values such as numbers, vectors, matrices, strings and enums, copying
    /// raw bytes through the marshaler's unsafe get and set.
    /// </summary>
    internal class EffectPropertyValueTrampoline
        : EffectPropertyTrampoline
    {
        public EffectPropertyValueTrampoline(IEffectImplPropertyMarshaler marshaler, int index, PropertyType type)
            : base(marshaler, index, type)
        {
        }

        protected override unsafe int OnGetProperty(IUnknown* pEffect, byte* pData, uint dataSize, uint* pActualSize)
        {
            // A null pEffect fails at once with E_POINTER; a null pData does not.
            if (pEffect == null)
            {
                return E_POINTER;
            }

            int hr = 0;
            int actualSize = 0;

            // With a null pData the marshaler is never called, so actualSize stays 0 and the
            // caller is told the value takes zero bytes. The blob trampoline below behaves
            // differently here.
            if (pData != null)
            {
                try
                {
                    IEffectImpl effectImpl = GetAsEffectImpl(pEffect);
                    // The capacity is passed as an int, and the marshaler reports the bytes the
                    // value takes through actualSize.
                    Marshaler.UnsafeGetValue(effectImpl, Index, Type, pData, (int)dataSize, out actualSize);
                }
                catch (Exception e)
                {
                    Debug.Assert(false);
                    hr = e.HResult;
                }
            }

            // pActualSize is optional; when it is null, the size report is skipped.
            if (pActualSize != null)
            {
                *pActualSize = (uint)actualSize;
            }

            GC.KeepAlive(this);
            return hr;
        }

        protected override unsafe int OnSetProperty(IUnknown* pEffect, byte* pData, uint dataSize)
        {
            // Setting requires both the effect and a source buffer.
            if (pEffect == null || pData == null)
            {
                return E_POINTER;
            }

            int hr = 0;

            try
            {
                IEffectImpl effectImpl = GetAsEffectImpl(pEffect);
                Marshaler.UnsafeSetValue(effectImpl, Index, Type, pData, (int)dataSize);
            }
            catch (Exception e)
            {
                Debug.Assert(false);
                hr = e.HResult;
            }

            GC.KeepAlive(this);
            return hr;
        }
    }

    /// <summary>
    /// Handles properties that hold a COM interface, either IUnknown or ColorContext; only the set
    /// callback is overridden here.
    /// </summary>
    internal class EffectPropertyRefTrampoline
        : EffectPropertyTrampoline
    {
        public EffectPropertyRefTrampoline(IEffectImplPropertyMarshaler marshaler, int index, PropertyType type)
            : base(marshaler, index, type)
        {
        }

        /// <summary>
        /// Maps the property type to the managed interface the raw pointer is wrapped as: IUnknown
        /// becomes IObjectRef and ColorContext becomes IColorContext. Any other type yields null,
        /// which OnSetProperty rejects with E_INVALIDARG.
        /// </summary>
        protected Type? TryGetInterfaceType()
        {
            switch (Type)
            {
                case PropertyType.IUnknown:
                    {
                        Type interfaceType = typeof(IObjectRef);
                        GC.KeepAlive(this);
                        return interfaceType;
                    }

                case PropertyType.ColorContext:
                    {
                        Type interfaceType = typeof(IColorContext);
                        GC.KeepAlive(this);
                        return interfaceType;
                    }

                default: return null;
            }
        }

        protected override unsafe int OnSetProperty(IUnknown* pEffect, byte* pData, uint dataSize)
        {
            if (pEffect == null || pData == null)
            {
                return E_POINTER;
            }

            // The buffer must hold exactly one 8-byte value, the interface pointer, which is read
            // below as a long.
            if (dataSize != 8)
            {
                return E_INVALIDARG;
            }

            Type? interfaceType = TryGetInterfaceType();

            if (interfaceType == null)
            {
                GC.KeepAlive(this);
                return E_INVALIDARG;
            }

            int hr = 0;

            // Wraps the 64-bit pointer value stored in pData as an object reference of the chosen
            // interface type.
            IObjectRef? objectRef = NativeConversions.CreateObjectRef(*(long*)pData, interfaceType);

            try
            {
                IEffectImpl effectImpl = GetAsEffectImpl(pEffect);
                Marshaler.SetValueRef(effectImpl, Index, Type, objectRef);
            }
            catch (Exception e)
            {
                Debug.Assert(false);
                hr = e.HResult;
            }

            // Frees this method's wrapper after the marshaler call, whether that call succeeded or
            // threw.
            DisposableUtil.Free(ref objectRef);
            GC.KeepAlive(this);
            return hr;
        }
    }

    /// <summary>
    /// Handles Blob properties; the constructor always passes PropertyType.Blob.
    /// </summary>
    internal class EffectPropertyBlobTrampoline
        : EffectPropertyTrampoline
    {
        public EffectPropertyBlobTrampoline(IEffectImplPropertyMarshaler marshaler, int index)
            : base(marshaler, index, PropertyType.Blob)
        {
        }

        protected override unsafe int OnGetProperty(IUnknown* pEffect, byte* pData, uint dataSize, uint* pActualSize)
        {
            if (pEffect == null)
            {
                return E_POINTER;
            }

            int hr = 0;
            int actualSize = 0;

            // Unlike the value trampoline, this calls the marshaler even when pData is null. A
            // call with no buffer therefore still reaches the marshaler and can still receive a
            // size through actualSize.
            try
            {
                IEffectImpl effectImpl = GetAsEffectImpl(pEffect);
                Marshaler.UnsafeGetValue(effectImpl, Index, Type, pData, (int)dataSize, out actualSize);
            }
            catch (Exception e)
            {
                Debug.Assert(false);
                hr = e.HResult;
            }

            if (pActualSize != null)
            {
                *pActualSize = (uint)actualSize;
            }

            GC.KeepAlive(this);
            return hr;
        }

        /// <summary>
        /// Same flow as the value setter: both pointers are required, and the bytes are handed to
        /// the marshaler together with their length.
        /// </summary>
        protected override unsafe int OnSetProperty(IUnknown* pEffect, byte* pData, uint dataSize)
        {
            if (pEffect == null || pData == null)
            {
                return E_POINTER;
            }

            int hr = 0;

            try
            {
                IEffectImpl effectImpl = GetAsEffectImpl(pEffect);
                Marshaler.UnsafeSetValue(effectImpl, Index, Type, pData, (int)dataSize);
            }
            catch (Exception e)
            {
                Debug.Assert(false);
                hr = e.HResult;
            }

            GC.KeepAlive(this);
            return hr;
        }
    }
}
