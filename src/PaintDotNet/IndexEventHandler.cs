namespace PaintDotNet
{
    /// <summary>
    /// Handles an event that names an index (the handle of a <c>ColorGradientControl</c> that moved).
    /// </summary>
    public delegate void IndexEventHandler(object sender, IndexEventArgs ce);
}
