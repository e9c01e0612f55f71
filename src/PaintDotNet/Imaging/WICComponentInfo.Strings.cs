using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

internal unsafe partial class WICComponentInfo
{
    /// <summary>
    /// One of the string getters of the imaging component interfaces: called with a null buffer it
    /// gives the size needed, in characters including the terminating null; called with a buffer
    /// of that size it fills it.
    /// </summary>
    internal delegate HRESULT StringGetter(uint cch, char* buffer, uint* pcchActual);

    /// <summary>
    /// Reads a string through <paramref name="getter"/>: first its size, then its characters. An
    /// empty string comes back as <see cref="string.Empty"/>.
    /// </summary>
    internal static string GetString(StringGetter getter)
    {
        uint cchActual;
        getter(0, null, &cchActual).ThrowOnError();
        if (cchActual <= 1)
        {
            return string.Empty;
        }

        char[] buffer = new char[cchActual];
        fixed (char* pBuffer = buffer)
        {
            uint cchWritten;
            getter(cchActual, pBuffer, &cchWritten).ThrowOnError();

            // The count includes the terminating null; the string ends at the first null, which
            // also covers a component that reports a larger count than it writes.
            int length = Math.Min((int)cchWritten, buffer.Length);
            int nullIndex = Array.IndexOf(buffer, '\0', 0, length);
            return new string(pBuffer, 0, nullIndex >= 0 ? nullIndex : length);
        }
    }

    /// <summary>
    /// Splits a comma-separated list (as the codecs give their MIME types, file extensions and
    /// device models), dropping blanks around and between the entries.
    /// </summary>
    internal static IReadOnlyList<string> SplitList(string list)
    {
        return list.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    }

    /// <inheritdoc/>
    public string Author
    {
        get
        {
            if (this.author is null)
            {
                using SelfHandle self = AcquireSelfHandle();
                IWICComponentInfo* pInfo = self.pWICComponentInfo;
                this.author = GetString((cch, buffer, pcchActual) => pInfo->GetAuthor(cch, buffer, pcchActual));
            }

            return this.author;
        }
    }

    /// <inheritdoc/>
    public string FriendlyName
    {
        get
        {
            if (this.friendlyName is null)
            {
                using SelfHandle self = AcquireSelfHandle();
                IWICComponentInfo* pInfo = self.pWICComponentInfo;
                this.friendlyName = GetString((cch, buffer, pcchActual) => pInfo->GetFriendlyName(cch, buffer, pcchActual));
            }

            return this.friendlyName;
        }
    }

    /// <inheritdoc/>
    public string SpecificationVersion
    {
        get
        {
            if (this.specificationVersion is null)
            {
                using SelfHandle self = AcquireSelfHandle();
                IWICComponentInfo* pInfo = self.pWICComponentInfo;
                this.specificationVersion = GetString((cch, buffer, pcchActual) => pInfo->GetSpecVersion(cch, buffer, pcchActual));
            }

            return this.specificationVersion;
        }
    }

    /// <inheritdoc/>
    public string Version
    {
        get
        {
            if (this.version is null)
            {
                using SelfHandle self = AcquireSelfHandle();
                IWICComponentInfo* pInfo = self.pWICComponentInfo;
                this.version = GetString((cch, buffer, pcchActual) => pInfo->GetVersion(cch, buffer, pcchActual));
            }

            return this.version;
        }
    }
}
