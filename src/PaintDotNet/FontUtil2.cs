/*
 * Creates GDI+ fonts without letting construction failures escape. A non-critical exception falls
 * back to the generic sans-serif family at the same size and unit in Regular style. In the backup
 * overload, it falls back to a second name and size, which can itself fall back to sans-serif.
 * Critical exceptions are rethrown.
 */
using System.Drawing;
namespace PaintDotNet;

internal static class FontUtil2
{
    public static Font CreateGdipFont(string name, float size, FontStyle style)
    {
        // Defaults the unit to points.
        return CreateGdipFont(name, size, style, GraphicsUnit.Point);
    }

    public static Font CreateGdipFont(string name, float size, FontStyle style, GraphicsUnit unit)
    {
        try
        {
            return new(name, size, style, unit);
        }
        catch (Exception ex)
        {
            if (ExceptionUtil.IsCriticalException(ex))
            {
                throw;
            }

            return new Font(FontFamily.GenericSansSerif, size, FontStyle.Regular, unit);
        }
    }

    public static Font CreateGdipFont(
        string name,
        float size,
        string backupName,
        float backupSize,
        FontStyle style)
    {
        try
        {
            return new(name, size, style);
        }
        catch (Exception ex)
        {
            if (ExceptionUtil.IsCriticalException(ex))
            {
                throw;
            }

            return CreateGdipFont(backupName, backupSize, style);
        }
    }
}
