namespace PaintDotNet.Numerics
{
    /// <summary>
    /// An operator that combines three input buffers element by element into an output buffer, all
    /// of the same length.
    /// </summary>
    internal interface ITrinaryOperator<TSelf, TInput1, TInput2, TInput3, TOutput>
        where TSelf : ITrinaryOperator<TSelf, TInput1, TInput2, TInput3, TOutput>
        where TInput1 : unmanaged
        where TInput2 : unmanaged
        where TInput3 : unmanaged
        where TOutput : unmanaged
    {
        static abstract unsafe void Invoke(TOutput* pOutput, TInput1* pInput1, TInput2* pInput2, TInput3* pInput3, int length);
    }

    /// <summary>
    /// A per-pixel operator on three pixels of four float lanes (e.g. a clamp between a minimum and
    /// a maximum), written against the vector operations of <typeparamref name="TVector4Ops"/>.
    /// </summary>
    internal interface ITrinaryOperatorVector4F32<TSelf>
        where TSelf : ITrinaryOperatorVector4F32<TSelf>
    {
        static abstract TVector4F32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 input1, TVector4F32 input2, TVector4F32 input3)
            where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>;
    }

    /// <summary>
    /// A per-pixel operator on three pixels of four int lanes.
    /// </summary>
    internal interface ITrinaryOperatorVector4I32<TSelf>
        where TSelf : ITrinaryOperatorVector4I32<TSelf>
    {
        static abstract TVector4I32 Invoke<TVector4Ops, TVector4F32, TVector4I32>(TVector4I32 input1, TVector4I32 input2, TVector4I32 input3)
            where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>;
    }

    /// <summary>
    /// A per-element operator on three values of two double lanes.
    /// </summary>
    internal interface ITrinaryOperatorVector2F64<TSelf>
        where TSelf : ITrinaryOperatorVector2F64<TSelf>
    {
        static abstract TVector2F64 Invoke<TVector2Ops, TVector2F64, TVector2I64>(TVector2F64 input1, TVector2F64 input2, TVector2F64 input3)
            where TVector2Ops : IVector2Ops<TVector2Ops, TVector2F64, TVector2I64>;
    }
}
