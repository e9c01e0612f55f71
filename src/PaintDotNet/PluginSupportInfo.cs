using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using System;
using System.Reflection;

namespace PaintDotNet;

/// <summary>
/// Describes a plugin's display name, author, copyright, version and website.
/// Also looks up and caches the plugin support info of assemblies, types and objects.
/// </summary>
public sealed partial class PluginSupportInfo
    : IPluginSupportInfoProvider
{
    /// <summary>
    /// Key under which an explicitly assigned info is attached to an object; it is checked before
    /// the cache key, so an alternate always wins over a cached lookup.
    /// </summary>
    private static readonly object alternatePluginSupportInfoKey = new ();
    /// <summary>
    /// Key under which lookup results are cached on the object itself, including null results, so a
    /// failed lookup is not repeated.
    /// </summary>
    private static readonly object cachedPluginSupportInfoKey = new ();

    /// <summary>
    /// Gets the <see cref="IPluginSupportInfo"/> of <paramref name="assembly"/>.
    /// Assemblies marked with a <see cref="PluginSupportInfoAttribute"/> will have their info returned by this method.
    /// </summary>
    /// <param name="assembly">The assembly to get plugin support info for.</param>
    /// <returns>An IPluginSupportInfo if the assembly supports it, otherwise null.</returns>
    public static IPluginSupportInfo? GetPluginSupportInfo(Assembly assembly)
    {
        return GetPluginSupportInfo(
            assembly,
            a => GetPluginSupportInfoUncached(a));
    }

    /// <summary>
    /// Reads the attribute directly off the assembly; an assembly has no further fallback, so this
    /// returns null when the attribute is absent.
    /// </summary>
    private static IPluginSupportInfo? GetPluginSupportInfoUncached(Assembly assembly)
    {
        return GetPluginSupportInfo((ICustomAttributeProvider)assembly);
    }

    internal static void EnsurePluginSupportInfoCached(Assembly assembly)
    {
        GetPluginSupportInfo(assembly);
    }

    /// <summary>
    /// Gets the <see cref="IPluginSupportInfo"/> of <paramref name="type"/>.
    /// Types marked with a PluginSupportInfoAttribute will have their info returned by this method.
    /// If a type doesn't support PluginSupportInfo, its assembly's supported
    /// PluginSupportInfo will be returned instead (or null if it too does not
    /// support it).
    /// </summary>
    /// <param name="type">The type to retrieve plugin support info for.</param>
    /// <returns>An IPluginSupportInfo if the type supports it, otherwise null.</returns>
    public static IPluginSupportInfo? GetPluginSupportInfo(Type type)
    {
        return GetPluginSupportInfo(
            type,
            t => GetPluginSupportInfoUncached(t));
    }

    /// <summary>
    /// Tries the type's own attribute first, then falls back to its assembly. A non-critical
    /// exception in either step is swallowed so that the fallback still runs.
    /// </summary>
    private static IPluginSupportInfo? GetPluginSupportInfoUncached(Type type)
    {
        try
        {
            IPluginSupportInfo? psi = GetPluginSupportInfo((ICustomAttributeProvider)type);

            if (psi is not null)
            {
                return psi;
            }
        }
        catch (Exception ex)
        {
            if (ExceptionUtil.IsCriticalException(ex))
            {
                throw;
            }
        }

        try
        {
            // Goes through the cached assembly overload, so many types from one assembly share a
            // single attribute scan.
            var psi = GetPluginSupportInfo(type.Assembly);
            if (psi is not null)
            {
                return psi;
            }
        }
        catch (Exception ex)
        {
            if (ExceptionUtil.IsCriticalException(ex))
            {
                throw;
            }
        }

        return null;
    }

    internal static void EnsurePluginSupportInfoCached(Type type)
    {
        GetPluginSupportInfo(type);
    }

    /// <summary>
    /// Gets the <see cref="IPluginSupportInfo"/> of the class of <paramref name="theObject"/>.
    /// Objects that implement IPluginSupportInfo or IPluginSupportInfoProvider, or whose class is
    /// marked with a PluginSupportInfoAttribute, will have their info returned by this method.
    /// If an instance doesn't support PluginSupportInfo, the info of its class (or of its class's
    /// assembly) will be returned instead (or null if neither supports it).
    /// </summary>
    /// <param name="theObject">The object to retrieve plugin support info for.</param>
    /// <returns>An IPluginSupportInfo if the object's class supports it, otherwise null.</returns>
    public static IPluginSupportInfo? GetPluginSupportInfo(object theObject)
    {
        return GetPluginSupportInfo(
            theObject,
            to => GetPluginSupportInfoUncached(to));
    }

    /// <summary>
    /// Order matters: the object itself, then its provider, then the innermost ref, then its type.
    /// An instance-level answer takes precedence over the class attribute.
    /// </summary>
    private static IPluginSupportInfo? GetPluginSupportInfoUncached(object theObject)
    {
        if (theObject is IPluginSupportInfo psi1)
        {
            return psi1;
        }

        if (theObject is IPluginSupportInfoProvider provider)
        {
            try
            {
                // A provider that returns null or throws a non-critical exception falls through to
                // the type-based lookup instead of failing the whole request.
                IPluginSupportInfo? psi = provider.GetPluginSupportInfo();
                if (psi is not null)
                {
                    return psi;
                }
            }
            catch (Exception ex)
            {
                if (ExceptionUtil.IsCriticalException(ex))
                {
                    throw;
                }
            }
        }

        if (theObject is IObjectRef oref)
        {
            // Unwraps to the innermost ref so that a wrapper reports the info of the object it
            // wraps. The reference check stops recursion once the innermost ref is reached.
            IObjectRef delegateOref = oref.GetInnermostRef();
            if (!object.ReferenceEquals(delegateOref, oref))
            {
                // Calls the cached overload so an alternate or cached entry on the wrapped object is
                // honored before its own interfaces are examined.
                return GetPluginSupportInfo(delegateOref);
            }
        }

        // By the time we've gotten here, explicit PSI requests were ignored. We can use the cached implementation here.
        return GetPluginSupportInfo(theObject.GetType());
    }

    internal static void EnsurePluginSupportInfoCached(object theObject)
    {
        GetPluginSupportInfo(theObject);
    }

    private static IPluginSupportInfo? GetPluginSupportInfo(ICustomAttributeProvider provider)
    {
        return GetPluginSupportInfo(
            provider,
            p => GetPluginSupportInfoUncached(p));
    }

    /// <summary>
    /// Only inherit: false attributes on this exact member count, so a derived type does not pick
    /// up its base type's attribute through this call.
    /// </summary>
    private static IPluginSupportInfo? GetPluginSupportInfoUncached(ICustomAttributeProvider provider)
    {
        object[] attribs;

        try
        {
            attribs = provider.GetCustomAttributes(typeof(PluginSupportInfoAttribute), false);
        }
        catch (Exception ex)
        {
            if (ExceptionUtil.IsCriticalException(ex))
            {
                throw;
            }

            // A failure while reading attributes is treated like an assembly or type with no
            // attribute.
            attribs = [];
        }

        // Exactly one attribute is required; zero yields null.
        if (attribs.Length == 1)
        {
            return (PluginSupportInfoAttribute)attribs[0];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Shared cache path. An alternate or cached entry short-circuits the lookup, and a cached null
    /// also counts as a hit, so a miss is computed at most once per object.
    /// </summary>
    private static IPluginSupportInfo? GetPluginSupportInfo<T>(T theObject, Func<T, IPluginSupportInfo?> getSupportInfoUncachedFn)
        where T : class
    {
        if (TryGetAttachedPluginSupportInfo(theObject, out IPluginSupportInfo? supportInfo))
        {
            return supportInfo;
        }

        try
        {
            supportInfo = getSupportInfoUncachedFn(theObject);
        }
        catch (Exception ex)
        {
            if (ExceptionUtil.IsCriticalException(ex))
            {
                throw;
            }

            // A non-critical failure in the uncached lookup caches null rather than retrying on
            // every call.
            supportInfo = null;
        }

        if (supportInfo is not null)
        {
            // Caches and returns a copy rather than the provider's instance, so later changes by
            // the provider are not seen here.
            supportInfo = CopyWithErrorHandling(supportInfo);
        }

        // Stores the result even when it is null, which is what turns repeated misses into cache
        // hits.
        SetCachedPluginSupportInfo(theObject, supportInfo);

        return supportInfo;
    }

    /// <summary>
    /// Both arguments must be non-null. The alternate is stored under its own key and overrides any
    /// cached or computed info for this object.
    /// </summary>
    internal static void SetAlternatePluginSupportInfo(object theObject, IPluginSupportInfo alternateInfo)
    {
        Validate
            .Begin()
            .IsNotNull(theObject, nameof(theObject))
            .IsNotNull(alternateInfo, nameof(alternateInfo))
            .Check();

        AttachedData.SetValue(theObject, alternatePluginSupportInfoKey, alternateInfo);
    }

    private static bool TryGetAlternatePluginSupportInfo(object theObject, out IPluginSupportInfo? supportInfo)
    {
        Validate.IsNotNull(theObject, nameof(theObject));
        return AttachedData.TryGetValue(theObject, alternatePluginSupportInfoKey, out supportInfo);
    }

    private static bool TryGetCachedPluginSupportInfo(object theObject, out IPluginSupportInfo? supportInfo)
    {
        Validate.IsNotNull(theObject, nameof(theObject));
        return AttachedData.TryGetValue(theObject, cachedPluginSupportInfoKey, out supportInfo);
    }

    private static void SetCachedPluginSupportInfo(object theObject, IPluginSupportInfo? supportInfo)
    {
        AttachedData.SetValue(theObject, cachedPluginSupportInfoKey, supportInfo);
    }

    private static bool TryGetAttachedPluginSupportInfo(object theObject, out IPluginSupportInfo? supportInfo)
    {
        // The alternate is checked first; the cache is consulted only if no alternate is attached.
        return
            TryGetAlternatePluginSupportInfo(theObject, out supportInfo) ||
            TryGetCachedPluginSupportInfo(theObject, out supportInfo);
    }

    /// <summary>
    /// Gets or sets the 'About' display name.
    /// </summary>
    public string? DisplayName { get; set; }

    /// <summary>
    /// Gets or sets who the author of the type is.
    /// </summary>
    public string? Author { get; set; }

    /// <summary>
    /// Gets or set the copyright notice.
    /// </summary>
    public string? Copyright { get; set; }

    /// <summary>
    /// Gets or sets the version of the plugin.
    /// </summary>
    public Version? Version { get; set; } = VersionUtil.Zero;

    /// <summary>
    /// Gets or sets the URI of the website that will show up in the UI.
    /// </summary>
    public Uri? WebsiteUri { get; set; }

    /// <summary>
    /// Called by IPluginSupportInfoProvider.GetPluginSupportInfo() implementors as a
    /// convenient short-hand way for creating the IPluginSupportInfo they return.
    /// </summary>
    public IPluginSupportInfo Create()
    {
        // Takes a snapshot of the current property values; later changes to this instance do not
        // affect infos already created.
        return new PluginSupportInfoImpl
        {
            DisplayName = DisplayName,
            Author = Author,
            Copyright = Copyright,
            Version = Version,
            WebsiteUri = WebsiteUri
        };
    }

    /// <inheritdoc/>
    IPluginSupportInfo IPluginSupportInfoProvider.GetPluginSupportInfo()
    {
        return Create();
    }

    /// <summary>
    /// Private implementation of IPluginSupportInfo.
    /// </summary>
    private sealed class PluginSupportInfoImpl :
        IPluginSupportInfo,
        IPluginSupportInfoProvider
    {
        public string? DisplayName { get; internal set; }

        public string? Author { get; internal set; }

        public string? Copyright { get; internal set; }

        public Version? Version { get; internal set; }

        public Uri? WebsiteUri { get; internal set; }

        /// <summary>
        /// Returns itself, so asking an already-built info for its info yields the same object.
        /// </summary>
        public IPluginSupportInfo GetPluginSupportInfo()
        {
            return this;
        }
    }
}
