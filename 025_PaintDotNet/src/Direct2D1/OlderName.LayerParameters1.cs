// The older name, in the code written against part 025's generation of the wrappers, of the
// same thing as the fuller type of the newer generation; it is pointed at that type rather than
// written a second time.
// D2D1_LAYER_PARAMETERS1: part 003's LayerParameters has the opacity brush as a device brush and
// the version-1 layer options.
global using LayerParameters1 = PaintDotNet.Direct2D1.LayerParameters;
