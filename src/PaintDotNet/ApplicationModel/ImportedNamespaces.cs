namespace PaintDotNet.ApplicationModel
{
    // This namespace and the two below are imported by the object reference proxies, which use no
    // member of them yet.
}

namespace PaintDotNet.Dispatch
{
}

namespace PaintDotNet.ComponentModel.Extensions
{
}
