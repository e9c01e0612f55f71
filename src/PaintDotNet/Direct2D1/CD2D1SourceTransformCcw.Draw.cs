using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static PaintDotNet.Interop.CastOperators;

namespace PaintDotNet.Direct2D1;

internal unsafe partial struct CD2D1SourceTransformCcw
{
  /// <summary>
  /// Hands the native target bitmap to the managed transform for the duration of the call; a
  /// failure is returned as the exception's HRESULT, and the exception object is kept in
  /// ExceptionTunnel.
  /// </summary>
  public HRESULT Draw(ID2D1Bitmap1* target, RECT* drawRect, D2D_POINT_2U targetOrigin)
  {
    try
    {
      Validate.IsNotNull(target);
      Validate.IsNotNull(drawRect);

      var @object = GetObject();

      using var targetBitmap = ComObjectRef.CreateRef<IDeviceBitmap>(target).NotNull();
      D2D1ThreadUnsafeObject.EnsureBoundToStapledFactory(
        targetBitmap,
        @object);

      @object.Draw(
        targetBitmap,
        (RectInt32)__cast(in *drawRect),
        new Point2Int32(checked((int)targetOrigin.x), checked((int)targetOrigin.y)));
      return HRESULT.S_OK;
    }
    catch (Exception ex)
    {
      ExceptionTunnel.SetException(ex);
      return (HRESULT)ex.HResult;
    }
  }
}
