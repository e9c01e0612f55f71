using CommunityToolkit.HighPerformance;
using ComputeSharp.D2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// Represents a compute transform which serves as the first stage in a multi-stage analysis pipeline. It
    /// passes through a texture unmodified.
    /// </summary>
    /// <typeparam name="TElement">The format of the input texture.</typeparam>
    internal abstract class PassthroughAnalysisTransform<TElement>
        : ComputeTransform
        , IAnalysisTransform
        where TElement : unmanaged
    {
        private RectInt32 inputRect;
        private RectInt32? mostRecentOutputRect;
        private long processedArea;

        // This defines the thread group for the shader using the [numthreads()] attribute in the shader source.
        private const int numThreadsX = 16;
        private const int numThreadsY = 16;

        /// <summary>
        /// Each thread handles one pixel, so a group covers a 16x16 block.
        /// </summary>
        private const int threadSizeX = 1;
        private const int threadSizeY = 1;

        private static readonly ShaderID shaderID;
        private const string shaderEntryPoint = "main";
        private static readonly string shaderHlsl;
        private static readonly ReadOnlyMemory<byte> shaderBytecode;

        protected abstract void OnProcessingBegin(RectInt32 fullOutputRect);

        protected abstract void OnProcessAnalysisResults(RegionPtr<TElement> results, Point2Int32 outputLocation);

        protected abstract void OnProcessingFinished();

        static PassthroughAnalysisTransform()
        {
            // The static constructor runs once per TElement, so each closed type gets its own
            // shader ID and bytecode.
            shaderID = Guid.NewGuid();

            shaderHlsl = FormattableString.Invariant(
                $@"// Input 0 is the source image
Texture2D<float4> InputTexture0 : register(t0);
SamplerState InputSampler0 : register(s0);
    
// Output
RWStructuredBuffer<float> Result;
    
cbuffer systemConstants : register(b0)
{{
    float2 sceneToInput0X;
    float2 sceneToInput0Y;
}}

cbuffer customConstants : register(b1)
{{
    int4 outputRectLTRB : packoffset(c0);
}}

int2 ConvertInput0SceneToTextureIndex(int2 inputScenePosition)
{{
    int2 index;
    index.x = inputScenePosition.x + (sceneToInput0X[1] / sceneToInput0X[0]);
    index.y = inputScenePosition.y + (sceneToInput0Y[1] / sceneToInput0Y[0]);
    return index;
}}

float4 LoadInput0AtPosition(int2 pos)
{{
    return InputTexture0.Load(int3(ConvertInput0SceneToTextureIndex(pos), 0));
}}

[numthreads({numThreadsX}, {numThreadsY}, 1)]
void {shaderEntryPoint}(
    uint3 dispatchThreadId : SV_DispatchThreadID,
    uint3 groupThreadId : SV_GroupThreadID,
    uint3 groupId : SV_GroupID, 
    uint groupIndex : SV_GroupIndex)
{{
    uint outputWidth = (uint)(outputRectLTRB.z - outputRectLTRB.x);
    uint outputHeight = (uint)(outputRectLTRB.w - outputRectLTRB.y);
    if (dispatchThreadId.x >= outputWidth || dispatchThreadId.y >= outputHeight)
    {{
        return;
    }}

    int2 inputPos = outputRectLTRB.xy + dispatchThreadId.xy;
    float4 input = LoadInput0AtPosition(inputPos);
    uint outputIndex = 4 * (dispatchThreadId.x + (dispatchThreadId.y * outputWidth));
    Result[outputIndex + 0] = input[0];
    Result[outputIndex + 1] = input[1];
    Result[outputIndex + 2] = input[2];
    Result[outputIndex + 3] = input[3];
}}");

                // Because warnings are errors, any compile problem is thrown from this type's
                // static initializer.
                shaderBytecode = D2D1ShaderCompiler2.Build(
                    shaderHlsl.AsSpan(),
                    shaderEntryPoint.AsSpan(),
                    D2D1ShaderProfile2.ComputeShader50,
                    D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.WarningsAreErrors | D2D1CompileOptions.PackMatrixRowMajor);
        }

        protected PassthroughAnalysisTransform(IDeviceEffectContext effectContext)
            : base(effectContext)
        {
        }

        public override int InputCount => 1;

        protected sealed override void OnMapInputRectsToOutputRect(
            ReadOnlySpan<RectInt32> inputRects,
            ReadOnlySpan<RectInt32> inputOpaqueSubRects,
            out RectInt32 outputRect,
            out RectInt32 outputOpaqueSubRect)
        {
            this.inputRect = inputRects[0];

            outputRect = this.inputRect;
            outputOpaqueSubRect = this.inputRect;

            // Remapping starts a new pass, so any progress from an earlier pass is discarded.
            this.mostRecentOutputRect = null;
            this.processedArea = 0;
        }

        protected sealed override void OnMapInvalidRect(
            int inputIndex,
            RectInt32 invalidInputRect,
            out RectInt32 invalidOutputRect)
        {
            invalidOutputRect = invalidInputRect;
        }

        protected sealed override void OnMapOutputRectToInputRects(
            RectInt32 outputRect,
            Span<RectInt32> inputRects)
        {
            // The single input needs exactly the area being produced, because pixels are copied
            // one to one.
            inputRects.Fill(outputRect);
        }

        protected sealed override Vector3Int32 OnCalculateThreadgroups(RectInt32 outputRect)
        {
            // A null most-recent rect means no pass is in progress, so the first tile of a pass
            // reports the full input rect to OnProcessingBegin once.
            if (!mostRecentOutputRect.HasValue)
            {
                OnProcessingBegin(inputRect);
            }

            mostRecentOutputRect = outputRect;

            Vector2Int32 threadCounts = new (threadSizeX * numThreadsX, threadSizeY * numThreadsY);
            // Rounds up so partial groups still cover the edges. A width of 100 gives (100 + 15) /
            // 16 = 7 groups, or 112 threads, and the shader's bounds check discards the 12 extra
            // threads.
            Vector3Int32 threadGroupCounts = new (
                (outputRect.Width + threadCounts.X - 1) / threadCounts.X,
                (outputRect.Height + threadCounts.Y - 1) / threadCounts.Y,
                1);

            // The order Left, Top, Right, Bottom must match outputRectLTRB at packoffset c0 in the
            // shader.
            ComputeInfo.SetComputeShaderConstantBuffer(ReadOnlySpan.Create(new int[4]
            {
                outputRect.Left,
                outputRect.Top,
                outputRect.Right,
                outputRect.Bottom
            }).AsBytes());

            return threadGroupCounts;
        }

        unsafe void IAnalysisTransform.ProcessAnalysisResults(ExtentPtr<byte> analysisData)
        {
            // The image data is organized linearly in memory. In other words it formatted in row-major order as a 1D
            // array, with no padding. The OnProcessAnalysisResults() method expects its data to be provided as a 2D
            // array, with the pitch specified separately. Conveniently these extra bits of information can be easily
            // provided just by wrapping our pointer in a RegionPtr<T>.
            RegionPtr<ColorPrgba128Float> analysisResultsRegion = new(
                this,
                (ColorPrgba128Float*)analysisData.Ptr,
                this.mostRecentOutputRect!.Value.Size,
                checked(this.mostRecentOutputRect.Value.Width * sizeof(ColorPrgba128Float)));

            // The buffer must hold exactly width * height * 16 bytes. For a 64x32 tile that is a
            // 1,024-byte pitch and 32,768 bytes in total.
            if (analysisResultsRegion.BufferSize != analysisData.BufferSize)
            {
                throw new InternalErrorException($"Mismatched buffer size: {analysisData.BufferSize:N0} (Direct2D) vs. {analysisResultsRegion.BufferSize:N0} (region)");
            }

            // Run the processing code the user has provided.
            OnProcessAnalysisResults(analysisResultsRegion.Cast<TElement>(), mostRecentOutputRect.Value.Location);

            // Keep track of the total area processed.
            this.processedArea += this.mostRecentOutputRect.Value.Area;

            // Verify that we have not processed too many pixels. This should neve happen (it means something very
            // much not right has happened in our implementation) but it's possible to accidentally write code which
            // does this, so we'd like to catch it if it happens.
            if (processedArea > inputRect.Area)
            {
                throw new InternalErrorException($"Too many pixels were received for processing: {processedArea:N0} (received) vs. {inputRect.Area:N0} (expected)");
            }

            // Detect end of processing.
            if (processedArea == inputRect.Area)
            {
                OnProcessingFinished();
                mostRecentOutputRect = null;
                processedArea = 0;
            }

            // Keeps this instance reachable until the callbacks return, since the region above
            // wraps a raw pointer and names this instance as its owner.
            GC.KeepAlive(this);
        }
    }
}
