// Namespaces that part 025's Base files import and whose types stand elsewhere (or that the
// files import without using a type from them); these declarations let the imports resolve.
namespace PaintDotNet.Base.Res
{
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
