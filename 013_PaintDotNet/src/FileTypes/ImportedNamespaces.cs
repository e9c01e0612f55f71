// The built-in file types (JpegFileType, JpegXRFileType, JpegXLFileType) import these namespaces,
// but none of their types stands in the code that came; each is declared here empty so that the
// imports resolve. Give a namespace its types here (or where its callers put them) once they come.

namespace PaintDotNet.Effects.Data { }

namespace PaintDotNet.Framework { }

namespace PaintDotNet.Framework.Resources { }

namespace PaintDotNet.Framework.Resources.ZipResources { }

namespace PaintDotNet.Fundamentals { }

namespace PaintDotNet.ManagedCodecs { }

namespace PaintDotNet.SystrackEvents { }
