namespace PaintDotNet.Resources;

/// <summary>
/// A cursor embedded in the program, named as the resource it is read from; one instance per name.
/// </summary>
internal sealed class CursorResource
{
    private static readonly Dictionary<string, CursorResource> cursors = [];

    private readonly string name;

    private CursorResource(string name)
    {
        this.name = name;
    }

    public static CursorResource Get(string name)
    {
        lock (cursors)
        {
            if (!cursors.TryGetValue(name, out CursorResource? cursorResource))
            {
                cursorResource = new CursorResource(name);
                cursors.Add(name, cursorResource);
            }

            return cursorResource;
        }
    }
}
