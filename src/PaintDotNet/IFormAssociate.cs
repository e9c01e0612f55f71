using System.Windows.Forms;

namespace PaintDotNet
{
    /// <summary>
    /// Something that belongs to a form without being one of its controls (a tool, a window's
    /// helper); its hot keys count only while that form is the active one.
    /// </summary>
    internal interface IFormAssociate
    {
        Form? AssociatedForm { get; }
    }
}
