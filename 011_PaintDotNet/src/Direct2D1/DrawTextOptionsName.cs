// The controls of this part (labels, buttons, lists, the rich text box) and 013's dialogs name the
// text drawing options as a member of PaintDotNet.Direct2D1, which they import; the enum stands in
// PaintDotNet.Direct2D beside the drawing interfaces that take it. It is pointed at that type
// rather than written a second time.
global using DrawTextOptions = PaintDotNet.Direct2D.DrawTextOptions;
