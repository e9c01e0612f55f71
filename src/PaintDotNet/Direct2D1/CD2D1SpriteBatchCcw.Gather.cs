using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

// The rectangle gatherers that AddSprites and SetSprites call. They read the strided native arrays
// as Gather does, but the native rectangles hold edges (left, top, right, bottom) where the managed
// ones hold a position and a size, so each one is converted rather than reinterpreted.
internal unsafe partial struct CD2D1SpriteBatchCcw
{
    private readonly RentedArray<RectFloat> GatherDestinationRectangles(
        D2D_RECT_F* pValues,
        uint stride,
        int spriteCount)
    {
        int gatherCount = GetGatherCount(pValues, stride, spriteCount);
        RentedArray<RectFloat> rentedArray = new(gatherCount, zeroFill: true);

        for (int i = 0; i < gatherCount; ++i)
        {
            D2D_RECT_F* pValue = (D2D_RECT_F*)((byte*)pValues + (i * (nint)stride));
            rentedArray[i] = (RectFloat)CastOperators.__cast(in *pValue);
        }

        return rentedArray;
    }

    private readonly RentedArray<RectInt32> GatherSourceRectangles(
        D2D_RECT_U* pValues,
        uint stride,
        int spriteCount)
    {
        int gatherCount = GetGatherCount(pValues, stride, spriteCount);
        RentedArray<RectInt32> rentedArray = new(gatherCount, zeroFill: true);

        for (int i = 0; i < gatherCount; ++i)
        {
            D2D_RECT_U value = *(D2D_RECT_U*)((byte*)pValues + (i * (nint)stride));
            rentedArray[i] = RectInt32.FromEdges(
                checked((int)value.left),
                checked((int)value.top),
                checked((int)value.right),
                checked((int)value.bottom));
        }

        return rentedArray;
    }
}
