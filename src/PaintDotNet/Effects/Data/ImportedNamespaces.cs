namespace PaintDotNet.Effects.Data
{
    // This namespace and those below are imported by JpegFileType, JpegXRFileType and JpegXLFileType,
    // which use none of their types.
}

namespace PaintDotNet.Framework { }

namespace PaintDotNet.Framework.Resources { }

namespace PaintDotNet.Framework.Resources.ZipResources { }

namespace PaintDotNet.Fundamentals { }

namespace PaintDotNet.ManagedCodecs { }

namespace PaintDotNet.SystrackEvents { }
