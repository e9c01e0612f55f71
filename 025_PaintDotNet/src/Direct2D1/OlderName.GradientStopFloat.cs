// The older name, in the code written against part 025's generation of the wrappers, of the
// same thing as the fuller type of the newer generation; it is pointed at that type rather than
// written a second time.
// D2D1_GRADIENT_STOP: a position and a colour.
global using GradientStopFloat = PaintDotNet.Direct2D1.GradientStop;
