/*
 * Exposes a managed ISvgStrokeDashArray to native Direct2D code as an ID2D1SvgStrokeDashArray COM
 * object. Each call fetches the managed object with GetObject, turns the native uint counts and
 * indices into int with checked conversions, and wraps raw pointers in spans with no copying. The
 * managed method is then called and S_OK is returned. Any exception is recorded in ExceptionTunnel
 * and its HResult is returned instead. Factory, element and clone calls go to shared attribute and
 * resource helpers.
 */
using System;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1;

[global::PaintDotNet.Interop.ComCallableWrapperImplAttribute<global::TerraFX.Interop.DirectX.ID2D1SvgStrokeDashArray, global::PaintDotNet.Direct2D1.ISvgStrokeDashArray>]
internal unsafe partial struct CD2D1SvgStrokeDashArrayCcw :
    global::TerraFX.Interop.DirectX.ID2D1SvgStrokeDashArray.Interface,
    global::PaintDotNet.Interop.IComCallableWrapper<global::PaintDotNet.Direct2D1.ISvgStrokeDashArray>
{
    public void GetFactory(global::TerraFX.Interop.DirectX.ID2D1Factory** factory)
    {
        // Passes this struct by ref, with its own type as the generic argument, to the shared
        // resource helper that fills the factory out-pointer.
        CD2D1ResourceCcw.GetFactoryImpl<CD2D1SvgStrokeDashArrayCcw>(ref this, factory);
    }

    public void GetElement(global::TerraFX.Interop.DirectX.ID2D1SvgElement** element)
    {
        CD2D1SvgAttributeCcw.GetElementImpl<CD2D1SvgStrokeDashArrayCcw>(ref this, element);
    }

    public global::TerraFX.Interop.Windows.HRESULT Clone(global::TerraFX.Interop.DirectX.ID2D1SvgAttribute** attribute)
    {
        // Returns the helper's HRESULT directly, with no local try/catch.
        return CD2D1SvgAttributeCcw.CloneImpl<CD2D1SvgStrokeDashArrayCcw>(ref this, attribute);
    }

    public global::TerraFX.Interop.Windows.HRESULT RemoveDashesAtEnd(uint dashesCount)
    {
        try
        {
            var obj = this.GetObject();

            // The checked cast rejects counts above int.MaxValue. For example, 3000000000 throws
            // OverflowException, and the catch turns it into an HRESULT instead of passing on a
            // negative count.
            obj.RemoveDashesAtEnd(checked((int)dashesCount));

            return global::TerraFX.Interop.Windows.S.S_OK;
        }
        catch (Exception ex)
        {
            // The exception is kept in ExceptionTunnel as well as reported through the returned
            // HRESULT.
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public global::TerraFX.Interop.Windows.HRESULT UpdateDashes(global::TerraFX.Interop.DirectX.D2D1_SVG_LENGTH* dashes, uint dashesCount, uint startIndex)
    {
        try
        {
            // The pointer is checked only for a nonzero count, so a call with zero dashes and a
            // null pointer succeeds and gives an empty span.
            if (dashesCount != 0)
            {
                global::PaintDotNet.Diagnostics.Validate.IsNotNull(dashes, "dashes");
            }

            var obj = this.GetObject();

            // The native D2D1_SVG_LENGTH buffer is read in place as SvgLength elements. startIndex
            // gets the same overflow check as the count.
            obj.UpdateDashes(
                new ReadOnlySpan<global::PaintDotNet.Direct2D1.SvgLength>(dashes, checked((int)dashesCount)),
                checked((int)startIndex));

            return global::TerraFX.Interop.Windows.S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public global::TerraFX.Interop.Windows.HRESULT UpdateDashes(float* dashes, uint dashesCount, uint startIndex)
    {
        try
        {
            if (dashesCount != 0)
            {
                global::PaintDotNet.Diagnostics.Validate.IsNotNull(dashes, "dashes");
            }

            var obj = this.GetObject();

            obj.UpdateDashes(
                new ReadOnlySpan<float>(dashes, checked((int)dashesCount)),
                checked((int)startIndex));

            return global::TerraFX.Interop.Windows.S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    private global::TerraFX.Interop.Windows.HRESULT UpdateDashes1(float* dashes, uint dashesCount, uint startIndex)
    {
        // Forwards unchanged to the float overload of UpdateDashes.
        return UpdateDashes(dashes, dashesCount, startIndex);
    }

    public global::TerraFX.Interop.Windows.HRESULT GetDashes(global::TerraFX.Interop.DirectX.D2D1_SVG_LENGTH* dashes, uint dashesCount, uint startIndex)
    {
        try
        {
            if (dashesCount != 0)
            {
                global::PaintDotNet.Diagnostics.Validate.IsNotNull(dashes, "dashes");
            }

            var obj = this.GetObject();

            // The managed GetDashes writes through this span straight into the caller's buffer.
            obj.GetDashes(
                new Span<global::PaintDotNet.Direct2D1.SvgLength>(dashes, checked((int)dashesCount)),
                checked((int)startIndex));

            return global::TerraFX.Interop.Windows.S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public global::TerraFX.Interop.Windows.HRESULT GetDashes(float* dashes, uint dashesCount, uint startIndex)
    {
        try
        {
            if (dashesCount != 0)
            {
                global::PaintDotNet.Diagnostics.Validate.IsNotNull(dashes, "dashes");
            }

            var obj = this.GetObject();

            obj.GetDashes(
                new Span<float>(dashes, checked((int)dashesCount)),
                checked((int)startIndex));

            return global::TerraFX.Interop.Windows.S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    private global::TerraFX.Interop.Windows.HRESULT GetDashes1(float* dashes, uint dashesCount, uint startIndex)
    {
        return GetDashes(dashes, dashesCount, startIndex);
    }

    /// <summary>
    /// The return value is a count rather than an HRESULT, so a failure reports 0. That looks the
    /// same as an empty array unless ExceptionTunnel is checked.
    /// </summary>
    public uint GetDashesCount()
    {
        try
        {
            var obj = this.GetObject();

            // A negative DashesCount would throw OverflowException here, which also ends in a
            // return of 0.
            uint result = checked((uint)obj.DashesCount);

            return result;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return 0;
        }
    }
}
