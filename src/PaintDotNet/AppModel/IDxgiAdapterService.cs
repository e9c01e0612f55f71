using PaintDotNet.Interop;

namespace PaintDotNet.AppModel;

/// <summary>
/// Gives the DXGI adapter the program renders with.
/// </summary>
public interface IDxgiAdapterService
{
    /// <summary>
    /// The adapter of the user's rendering GPU choice; the caller owns and disposes the wrapper.
    /// </summary>
    SafeComObject GetRenderingAdapter();
}
