namespace PaintDotNet;

internal static partial class Int32Util
{
    /// <summary>
    /// Writes each of the <paramref name="count"/> integers at <paramref name="pSrc"/> as a float
    /// at the same index of <paramref name="pDst"/>.
    /// </summary>
    public static unsafe void ConvertToFloats(int* pSrc, int count, float* pDst)
    {
        for (int i = 0; i < count; ++i)
        {
            pDst[i] = pSrc[i];
        }
    }
}
