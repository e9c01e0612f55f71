using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects
{
}
