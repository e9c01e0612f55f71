using PaintDotNet.Direct3D11;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;
using Xunit;

namespace Editor.Tests;

public class WindowsWrapperValuesTests
{
    [Fact]
    public void Win32ErrorIsTakenBackOutOfItsHResult()
    {
        // HRESULT_FROM_WIN32(ERROR_ACCESS_DENIED) is 0x80070005.
        Assert.Equal(5, WindowsUtil.WIN32_FROM_HRESULT(unchecked((int)0x80070005)));
    }

#if WIC_COMPONENT_STRINGS_IN_BUILD
    [Fact]
    public unsafe void ImagingComponentStringsAreReadInTwoCallsAndListsSplitOnCommas()
    {
        // The imaging component's getters answer a null buffer with the size including the
        // terminating null, then fill a buffer of that size.
        static WICComponentInfo.StringGetter Getter(string value) => (cch, buffer, pcchActual) =>
        {
            *pcchActual = (uint)value.Length + 1;
            if (buffer != null)
            {
                Assert.Equal((uint)value.Length + 1, cch);
                value.AsSpan().CopyTo(new Span<char>(buffer, (int)cch));
                buffer[value.Length] = '\0';
            }

            return 0;
        };

        Assert.Equal("image/jpeg, image/jpg", WICComponentInfo.GetString(Getter("image/jpeg, image/jpg")));
        Assert.Equal(string.Empty, WICComponentInfo.GetString(Getter(string.Empty)));
        Assert.Equal(new[] { ".jpg", ".jpeg", ".jpe" }, WICComponentInfo.SplitList(".jpg, .jpeg,,.jpe "));
    }
#endif

#if EXCEPTION_FACTORY_IN_BUILD
    [Fact]
    public void FailedHResultsBecomeTheirExceptions()
    {
        // Success codes throw nothing; E_OUTOFMEMORY and E_INVALIDARG become the runtime's own
        // exceptions, keeping the message, the tag of the thrower and the code.
        ExceptionFactory.ThrowOnError(0, null, null);
        ExceptionFactory.ThrowOnError(1, "S_FALSE", null);
        Assert.IsType<OutOfMemoryException>(ExceptionFactory.CreateFromHR(unchecked((int)0x8007000E), null));
        Exception invalidArg = ExceptionFactory.CreateFromHR(unchecked((int)0x80070057), "bad size", "DC", null);
        Assert.IsType<ArgumentException>(invalidArg);
        Assert.StartsWith("bad size [DC]", invalidArg.Message);
        Assert.Equal(unchecked((int)0x80070057), invalidArg.HResult);

        // A code that an error enum maps is thrown as the exception named on its value.
        Type? invalidCall = typeof(ExceptionFactory).Assembly.GetType("PaintDotNet.Dxgi.DxgiInvalidCallException");
        if (invalidCall is not null && typeof(ExceptionFactory).Assembly.GetType("PaintDotNet.Dxgi.DxgiError") is not null)
        {
            var inner = new InvalidOperationException();
            Exception ex = Assert.Throws(invalidCall, () => ExceptionFactory.ThrowOnError(unchecked((int)0x887A0001), "Present", inner));
            Assert.Same(inner, ex.InnerException);
            Assert.Equal(unchecked((int)0x887A0001), ex.HResult);
        }
    }
#endif

#if CAST_OPERATORS_IN_BUILD
    [Fact]
    public void RectangleBecomesABoxOneSliceDeep()
    {
        // A copy between 2-D textures takes the rectangle's edges and slice 0 only.
        RectInt32 rect = new(1, 2, 3, 4);
        D3D11Box box = (D3D11Box)CastOperators.__cast(rect);
        Assert.Equal((1, 2, 0, 4, 6, 1), (box.Left, box.Top, box.Front, box.Right, box.Bottom, box.Back));
    }
#endif
}
