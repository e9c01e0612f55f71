// Namespaces that files of part 014 import but from which they use no member yet (the object
// reference proxies import PaintDotNet.ApplicationModel, PaintDotNet.ComponentModel.Extensions and
// PaintDotNet.Dispatch). Declared here so those imports resolve; the types that belong in them will
// join them where callers come to need them.

namespace PaintDotNet.ApplicationModel
{
}

namespace PaintDotNet.Dispatch
{
}

namespace PaintDotNet.ComponentModel.Extensions
{
}
