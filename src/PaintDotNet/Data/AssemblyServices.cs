namespace PaintDotNet.Data;

/// <summary>
/// Names the assembly of the classic file type API (PaintDotNet.Data): the file types' collection
/// rejects a plugin that references both it and the file types' own assembly. In this build both
/// are the editor's own assembly.
/// </summary>
internal static class AssemblyServices
{
}
