// Namespaces the annotation files import. Their types stand in the namespaces the files
// themselves are in; these declarations let the imports resolve.
namespace PaintDotNet.Annotation.Geometry
{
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
