/*
 * Handler signature for per-tile rendered notifications carrying RenderedTileEventArgs.
 */
namespace PaintDotNet.Effects;

internal delegate void RenderedTileEventHandler(object sender, RenderedTileEventArgs e);
