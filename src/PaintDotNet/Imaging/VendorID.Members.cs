using System.Reflection;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

/// <summary>
/// The inequality operator that must accompany VendorID's == (which compares the GUIDs alone), and
/// the display name the debugger display and ToDump show.
/// </summary>
public readonly partial struct VendorID
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(in VendorID a, in VendorID b) => !a.Equals(in b);

    /// <summary>
    /// The name of the matching <see cref="VendorIDs"/> property, or the GUID's text when none
    /// matches. It reflects over the properties on each call, so it is meant for display.
    /// </summary>
    public string GetName()
    {
        foreach (PropertyInfo pi in typeof(VendorIDs).GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
        {
            if (pi.GetValue(null) is VendorID vendorID && vendorID.guid == this.guid)
            {
                return pi.Name;
            }
        }

        return this.guid.ToString();
    }
}
