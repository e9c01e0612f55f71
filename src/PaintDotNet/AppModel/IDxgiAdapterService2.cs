using PaintDotNet.Dxgi;

namespace PaintDotNet.AppModel;

/// <summary>
/// The second version of <see cref="IDxgiAdapterService"/>: the rendering adapter comes typed as a
/// DXGI adapter.
/// </summary>
public interface IDxgiAdapterService2
    : IDxgiAdapterService
{
    /// <summary>
    /// The adapter of the user's rendering GPU choice; the caller owns and disposes the wrapper.
    /// </summary>
    new SafeDxgiAdapter GetRenderingAdapter();
}
