namespace PaintDotNet.UI
{
    /// <summary>
    /// How a routed event travels: from the root down to the source (Tunnel), from the source up
    /// to the root (Bubble), or to the source alone (Direct).
    /// </summary>
    internal enum RoutingStrategy
    {
        Tunnel,
        Bubble,
        Direct
    }
}
