// The namespace of the runtime's interop helpers, which D2D1DeviceCache imports. No type of it
// is named by the files in this build, so it is declared here without members.
namespace PaintDotNet.Runtime.InteropServices
{
}
