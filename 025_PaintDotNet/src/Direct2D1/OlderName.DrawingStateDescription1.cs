// The older name, in the code written against part 025's generation of the wrappers, of the
// same thing as the fuller type of the newer generation; it is pointed at that type rather than
// written a second time.
// D2D1_DRAWING_STATE_DESCRIPTION1: part 003's DrawingStateDescription carries the primitive blend
// and the unit mode.
global using DrawingStateDescription1 = PaintDotNet.Direct2D1.DrawingStateDescription;
