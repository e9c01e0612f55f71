namespace PaintDotNet.Rendering.Shaders.Effects
{
    // Imported by GPU effects that use no member of it; no type of the program bears this name or
    // those below, so they hide nothing.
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
