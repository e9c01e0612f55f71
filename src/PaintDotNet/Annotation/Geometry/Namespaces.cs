namespace PaintDotNet.Annotation.Geometry
{
    // This namespace and those below are imported by the annotation files; their types stand in the
    // namespaces the files themselves are in.
}

namespace PaintDotNet.Annotation.Action
{
}

namespace PaintDotNet.Annotation.Util
{
}

namespace PaintDotNet.Annotation.PropertyWindow.PropertyColumn
{
}

namespace PaintDotNet.Annotation.Attributes
{
}

namespace PaintDotNet.Annotation.MeasureAction
{
}

namespace PaintDotNet.Base.SettingModel.AnnotationStyleModel
{
}

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Algorithm
{
}

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Expand
{
}

namespace PaintDotNet.Base.DedicatedAnalysis.Porosity.Algorithm
{
}

namespace PaintDotNet.Base.DedicatedAnalysis.Porosity.Expand
{
}
