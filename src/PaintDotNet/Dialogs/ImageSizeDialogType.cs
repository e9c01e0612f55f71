/*
 * Which task the image size dialog serves: new file, image resize, or canvas size.
 */
namespace PaintDotNet.Dialogs;

internal enum ImageSizeDialogType
{
    FileNew,
    ImageResize,
    ImageCanvasSize
}
