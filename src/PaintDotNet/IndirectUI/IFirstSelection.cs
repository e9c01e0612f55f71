namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// A control that can take the focus when its dialog opens. FirstSelect returns true when it
    /// took it.
    /// </summary>
    internal interface IFirstSelection
    {
        bool FirstSelect();
    }
}
