// The older name, in the code written against part 025's generation of the wrappers, of the
// same thing as the fuller type of the newer generation; it is pointed at that type rather than
// written a second time.
// IDWriteRenderingParams: gamma, contrast, ClearType level, pixel geometry, rendering mode.
global using ITextRenderingParams = PaintDotNet.DirectWrite.ITextRenderingParameters;
