global using BaseForm = PaintDotNet.PdnBaseForm; // the older name, in StatusStripEx
