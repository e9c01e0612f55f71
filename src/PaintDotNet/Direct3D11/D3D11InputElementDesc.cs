/*
 * A mutable managed description of one vertex input element, using string, int and wrapper enums
 * where the native description uses a char pointer, UINT and D3D11 enums.
 */
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct3D11
{
    /// <summary>
    /// A default instance has a null SemanticName and zero in every other field.
    /// </summary>
    internal struct D3D11InputElementDesc
    {
        /// <inheritdoc cref="D3D11_INPUT_ELEMENT_DESC.SemanticName"/>
        public string SemanticName { get; set; }

        /// <inheritdoc cref="D3D11_INPUT_ELEMENT_DESC.SemanticIndex"/>
        public int SemanticIndex { get; set; }

        /// <inheritdoc cref="D3D11_INPUT_ELEMENT_DESC.Format"/>
        public DxgiFormat Format { get; set; }

        /// <inheritdoc cref="D3D11_INPUT_ELEMENT_DESC.InputSlot"/>
        public int InputSlot { get; set; }

        /// <inheritdoc cref="D3D11_INPUT_ELEMENT_DESC.AlignedByteOffset"/>
        public int AlignedByteOffset { get; set; }

        /// <inheritdoc cref="D3D11_INPUT_ELEMENT_DESC.InputSlotClass"/>
        public D3D11InputClassification InputSlotClass { get; set; }

        /// <inheritdoc cref="D3D11_INPUT_ELEMENT_DESC.InstanceDataStepRate"/>
        public int InstanceDataStepRate { get; set; }
    }
}
