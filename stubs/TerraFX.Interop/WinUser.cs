// Stand-in for the TerraFX.Interop.Windows package, written by hand: the winuser.h member that the
// generator (gen/gen.py) leaves out. MONITORINFOEXW is declared in winuser.h as a MONITORINFO
// followed by szDevice; the generator writes only szDevice, so Base (the leading MONITORINFO, as
// the package names it) is added here. The two fields stand in two parts of a partial struct, so
// their order in memory follows the order the compiler reads the files (warning CS0282); callers
// here only read and write the fields by name.
#pragma warning disable CS1591, CS0282

namespace TerraFX.Interop.Windows;

public unsafe partial struct MONITORINFOEXW
{
    public MONITORINFO Base;
}
