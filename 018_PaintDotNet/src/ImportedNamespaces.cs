// Namespaces that GPU effect files of parts 013 and 018 import but from which they use no member.
// Declared here so the imports resolve; no type of the program bears these names, so they hide
// nothing.

namespace PaintDotNet.Rendering.Shaders.Effects
{
}

// Imported by SketchBlur, SoftenPortrait and Spherize, which use nothing from them.
namespace PaintDotNet.ComponentModel.SnapPoints
{
}

namespace PaintDotNet.Effects.Settings
{
}

// Imported by ZoomBlur, which uses nothing from it.
namespace PaintDotNetEffects
{
}
