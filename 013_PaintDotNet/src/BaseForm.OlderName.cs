// The older name, in part 007's controls (StatusStripEx), of the program's window base; it is
// pointed at that type rather than written a second time.
global using BaseForm = PaintDotNet.PdnBaseForm;
