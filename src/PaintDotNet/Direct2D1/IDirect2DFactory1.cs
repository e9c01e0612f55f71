/*
 * Version-1 factory: creates devices from DXGI devices, state blocks, stroke styles and path
 * geometries, and manages effect registration and lookup by effect ID.
 */
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("bb12d362-daee-4b9a-aa1d-14ba401cfa1f")]
    public interface IDirect2DFactory1 : IDirect2DFactory
    {
        IDevice CreateDevice(IDxgiDevice dxgiDevice);
        /// <summary>
        /// Both arguments may be null.
        /// </summary>
        IDrawingStateBlock1 CreateDrawingStateBlock(
            DrawingStateDescription1? drawingStateDescription = null, 
            ITextRenderingParams? textRenderingParams = null);

        /// <summary>
        /// Internal interface member, reachable only from inside this assembly.
        /// </summary>
        internal void RegisterEffect(EffectRegistrationInfo registrationInfo);
        void UnregisterEffect(EffectID effectID);

        /// <summary>
        /// Reports its outcome as an InteropErrorInfo value, with the properties in the out
        /// parameter.
        /// </summary>
        InteropErrorInfo TryGetEffectProperties(EffectID effectID, 
            out IProperties properties);

        IReadOnlyList<EffectID> GetRegisteredEffects();

        /// <summary>
        /// Uses a slice of the dash list: startIndex 1 with length 2 uses entries 1 and 2.
        /// </summary>
        IStrokeStyle1 CreateStrokeStyle(
            StrokeStyleProperties1 strokeStyleProperties,
            IReadOnlyList<float> dashes,
            int startIndex,
            int length);

        IPathGeometry1 CreatePathGeometry();
    }
}
