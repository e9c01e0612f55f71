using System;
using System.IO;
using System.Reflection;

namespace PaintDotNet;

/// <summary>
/// A classic file type (internal, as the Document it reads and writes is): it loads a stream into a Document and saves a Document with a
/// SaveConfigToken. The name and options are fixed when it is made; derived classes give OnLoad,
/// OnSave and, when they have settings, their token and widget. The program presents each classic
/// file type through the modern file type interfaces (FileTypeClassicToModernAdapter).
/// </summary>
internal abstract class FileType
{
    private readonly string name;
    private readonly FileTypeOptions options;
    private readonly IFileTypeHost? host;

    protected FileType(string name, FileTypeOptions options, IFileTypeHost? host)
    {
        ArgumentNullException.ThrowIfNull(name);
        ArgumentNullException.ThrowIfNull(options);

        this.name = name;
        this.options = options.ToFrozen();
        this.host = host;
    }

    public string Name => this.name;

    public FileTypeOptions Options => this.options;

    /// <summary>
    /// The host's services, for file types made through IFileTypeFactory2; null otherwise.
    /// </summary>
    protected IFileTypeHost? Host => this.host;

    public bool SupportsLayers => this.options.SupportsLayers;

    public bool SupportsLoading => this.options.LoadExtensions.Count > 0;

    public bool SupportsSaving => this.options.SaveExtensions.Count > 0;

    /// <summary>
    /// Whether saving has settings to show: by default, whether the file type gives a widget of
    /// its own (overrides CreateSaveConfigWidget).
    /// </summary>
    public bool SupportsConfiguration => OnGetSupportsConfiguration();

    private protected virtual bool OnGetSupportsConfiguration()
    {
        MethodInfo? method = GetType().GetMethod(nameof(CreateSaveConfigWidget), BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
        return method is not null && method.DeclaringType != typeof(FileType);
    }

    /// <summary>
    /// A classic file type is blocked only through the plugin loader's lists; by itself it is not.
    /// </summary>
    internal virtual PluginBlockReason PluginBlockReason => PluginBlockReason.NotBlocked;

    internal void CheckForPluginSupportInfo()
    {
        PluginSupportInfo.CheckForPluginSupportInfo(this);
    }

    public SaveConfigToken CreateDefaultSaveConfigToken()
    {
        return OnCreateDefaultSaveConfigToken();
    }

    /// <summary>
    /// The base token holds no settings.
    /// </summary>
    protected virtual SaveConfigToken OnCreateDefaultSaveConfigToken()
    {
        return new SaveConfigToken();
    }

    /// <summary>
    /// The base widget shows no settings.
    /// </summary>
    public virtual SaveConfigWidget CreateSaveConfigWidget()
    {
        return new SaveConfigWidget();
    }

    public Document Load(Stream input)
    {
        ArgumentNullException.ThrowIfNull(input);

        if (!this.SupportsLoading)
        {
            throw new NotSupportedException($"The {this.name} file type does not load files");
        }

        return OnLoad(input);
    }

    protected virtual Document OnLoad(Stream input)
    {
        throw new NotSupportedException($"The {this.name} file type does not load files");
    }

    /// <summary>
    /// Checks the token (SaveConfigToken.Validate) and saves. callFinishTokenChanged is true when
    /// the token is the one the user last chose in the save dialog; this layer keeps no token of
    /// its own, so it changes nothing here.
    /// </summary>
    public void Save(
        Document input,
        Stream output,
        SaveConfigToken token,
        Surface? scratchSurface,
        ProgressEventHandler? callback,
        bool callFinishTokenChanged)
    {
        ArgumentNullException.ThrowIfNull(input);
        ArgumentNullException.ThrowIfNull(output);
        ArgumentNullException.ThrowIfNull(token);

        if (!this.SupportsSaving)
        {
            throw new NotSupportedException($"The {this.name} file type does not save files");
        }

        token.Validate();
        OnSave(input, output, token, scratchSurface, callback);
    }

    protected virtual void OnSave(Document input, Stream output, SaveConfigToken token, Surface? scratchSurface, ProgressEventHandler? callback)
    {
        throw new NotSupportedException($"The {this.name} file type does not save files");
    }

    public override string ToString() => this.name;
}
