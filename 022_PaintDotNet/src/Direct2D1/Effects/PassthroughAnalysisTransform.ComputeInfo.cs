namespace PaintDotNet.Direct2D1.Effects
{
    internal abstract partial class PassthroughAnalysisTransform<TElement>
    {
        /// <summary>
        /// Once Direct2D hands over the compute info, the shader compiled in the static constructor
        /// is loaded into the effect context (loading the same ID again is ignored) and chosen.
        /// </summary>
        protected override void OnSetComputeInfo()
        {
            EffectContext.LoadComputeShader(in shaderID, shaderBytecode.Span);
            ComputeInfo.SetComputeShader(in shaderID);
            base.OnSetComputeInfo();
        }
    }
}
