/*
 * Renderer whose preparation moves through stages, one per TryPrepareNextStage call, which returns
 * a bool.
 */
namespace PaintDotNet.Rendering
{
    internal interface IPreparableRenderer
    {
        bool TryPrepareNextStage();
    }
}
