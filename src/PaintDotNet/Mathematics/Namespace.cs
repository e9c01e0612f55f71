namespace PaintDotNet.Mathematics
{
    // Imported by PdnMosaicEffect, which uses none of its types (its packer's random source, vectors
    // and arrays stand in PaintDotNet.Effects.Gpu, PaintDotNet.Rendering and PaintDotNet).
}
