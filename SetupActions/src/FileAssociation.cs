using System.Collections.Immutable;

namespace PaintDotNet.SetupActions;

/// <summary>
/// A file extension that setup registers for the program, registered only when every condition
/// is met.
/// </summary>
internal sealed record FileAssociation(string Extension)
{
    public bool AppIsDefaultProgID { get; init; }

    public string? PerceivedType { get; init; }

    public FileAssociationOptions Options { get; init; }

    public ImmutableArray<FileAssociationCondition> Conditions { get; init; } = ImmutableArray<FileAssociationCondition>.Empty;
}

internal abstract class FileAssociationCondition
{
    public abstract bool IsConditionMet();
}

/// <summary>
/// Met when the Windows Imaging Component has a HEIF decoder registered (an optional Windows
/// component).
/// </summary>
internal sealed class IsWicHeifDecoderInstalledFileAssociationCondition : FileAssociationCondition
{
    private const string heifDecoderInstanceKey = @"CLSID\{7ED96837-96F0-4812-B211-F13C24117ED3}\Instance\{E9A4A80A-44FE-4DE4-8971-7150B10A5199}";

    public override bool IsConditionMet()
    {
        return RegistryUtil.TryGetValue(Microsoft.Win32.RegistryHive.ClassesRoot, heifDecoderInstanceKey, "CLSID") is not null;
    }
}
