namespace PaintDotNet.Imaging;

/// <summary>
/// The typed form of <see cref="IRgbaPixelInfo"/>, implemented by the pixel struct itself.
/// </summary>
public interface IRgbaPixelInfo<TSelf>
    : IRgbaPixelInfo,
      INaturalPixelInfo<TSelf>
    where TSelf : unmanaged, IRgbaPixelInfo<TSelf>
{
}
