global using ComponentEnumerateOptions = PaintDotNet.Imaging.ImagingComponentEnumerateOptions; // WICComponentEnumerateOptions: the newer generation calls it ImagingComponentEnumerateOptions
