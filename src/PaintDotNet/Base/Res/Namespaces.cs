namespace PaintDotNet.Base.Res
{
    // This namespace and those below are imported by the PaintDotNet.Base files; their types stand
    // elsewhere, or the files use none.
}

namespace PaintDotNet.Base.Auxiliarys
{
}

namespace PaintDotNet.Base.Entities.WrappedObject
{
}

namespace PaintDotNet.Data.Model
{
}

namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Model
{
}

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Utils
{
}

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.K
{
}

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Processing
{
}

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Core
{
}

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Storage.Upload
{
}

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.LayoutUI.ImageAdjust
{
}

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.LayoutUI.InclusionsFilter
{
}

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.Method
{
}

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.JISG0555
{
}

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.NB32
{
}

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.YB250591
{
}

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.EN10247_2007.field
{
}
