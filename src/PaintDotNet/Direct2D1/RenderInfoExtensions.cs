using PaintDotNet.Diagnostics;

namespace PaintDotNet.Direct2D1;

public static class RenderInfoExtensions
{
    /// <summary>
    /// Sets the input description for a specific input.
    /// </summary>
    public static void SetInputDescription(
        this IRenderInfo renderInfo,
        int inputIndex,
        TextureFilter filter,
        int levelOfDetailCount = 0)
    {
        Validate.IsNotNull(renderInfo);

        // levelOfDetailCount defaults to 0 and is passed through unchanged.
        renderInfo.SetInputDescription(inputIndex, new InputDescription(filter, levelOfDetailCount));
    }
}
