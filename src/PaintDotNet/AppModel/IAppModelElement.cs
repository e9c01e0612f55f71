namespace PaintDotNet.AppModel;

/// <summary>
/// An element of the program's object tree (AppModelTree) that has children besides its controls
/// (a dialog's pages that are not shown, a control's rendering object), so that a walk of the tree
/// reaches them too.
/// </summary>
public interface IAppModelElement
{
    IEnumerable<object> GetAppModelChildren();
}
