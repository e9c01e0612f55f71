/*
 * Wraps Direct2D's analysis transform, which receives its analysis results as a byte extent;
 * custom implementations are allowed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1AnalysisTransform>]
[CustomImplementationAllowed]
internal interface IAnalysisTransform
    : IObjectRef
{
    void ProcessAnalysisResults(ExtentPtr<byte> analysisData);
}
