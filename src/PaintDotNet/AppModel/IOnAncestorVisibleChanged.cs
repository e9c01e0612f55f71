using System;

namespace PaintDotNet.AppModel;

/// <summary>
/// An element of the application model tree that is told when the visibility of one of its
/// ancestor controls changes (its own visibility follows theirs).
/// </summary>
internal interface IOnAncestorVisibleChanged
{
    void OnAncestorVisibleChanged(object sender, EventArgs e);
}
