using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Describes a class that can marshal properties for an <see cref="IEffectImpl"/> implementation.
    /// </summary>
    /// <remarks>
    /// This is used if there is a many-to-one correspondence between properties and fields. That is,
    /// a single native field requires several properties for proper interfacing with Direct2D.
    /// </remarks>
    public interface IEffectImplPropertyMarshaler    
    {
        IObjectRef GetValueRef(IEffectImpl self, int index, PropertyType type, Type interfaceType);

        /// <summary>
        /// At most dataSize bytes are written at pData, and actualSize reports the size the value
        /// needs.
        /// </summary>
        unsafe void UnsafeGetValue(
            IEffectImpl self, 
            int index, 
            PropertyType type, 
            void* pData, 
            int dataSize, 
            out int actualSize);

        void SetValueRef(IEffectImpl self, int index, PropertyType type, IObjectRef valueRef);

        /// <summary>
        /// dataSize is the number of bytes readable at pData for the incoming value.
        /// </summary>
        unsafe void UnsafeSetValue(
            IEffectImpl self, 
            int index, 
            PropertyType type, 
            void* pData, 
            int dataSize);
    }
}
