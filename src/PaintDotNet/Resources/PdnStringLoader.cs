/*
 * Builds the string lookup chain from two sources: a ResourceManagerStringLoader over a base name
 * and directory, and a ResourceSetStringLoader over an embedded assembly resource stream. Each
 * source that opens is wrapped in a ResilientStringLoader; when both open they are combined with
 * the ResourceManager one first, and the result is wrapped in a CachedStringLoader that GetString
 * calls through. Construction throws only when neither source is usable.
 */
using System.Globalization;
using System.Reflection;

namespace PaintDotNet.Resources
{
    internal sealed class PdnStringLoader
        : StringLoader
    {
        private StringLoader? stringLoader;

        public PdnStringLoader(string resManBaseName, string resManResourceDir, Assembly resSetAssembly, string resSetResourceName)
        {
            Exception? resManException;
            StringLoader? resManStringLoader;

            try
            {
                resManStringLoader = new ResourceManagerStringLoader(resManBaseName, resManResourceDir);
                resManException = null;
            }
            catch (Exception ex) when (!ExceptionUtil.IsCriticalException(ex))
            {
                resManStringLoader = null;
                resManException = ex;
            }

            Exception? resSetException;
            StringLoader? resSetStringLoader;

            try
            {
                // A missing manifest resource yields a null stream rather than an exception, so it
                // leaves resSetException null and only drops that source.
                Stream? resSetStream = resSetAssembly.GetManifestResourceStream(resSetResourceName);

                if (resSetStream is not null)
                {
                    resSetStringLoader = new ResourceSetStringLoader(resSetStream);
                }
                else
                {
                    resSetStringLoader = null;
                }

                resSetException = null;
            }
            catch (Exception ex) when (!ExceptionUtil.IsCriticalException(ex))
            {
                resSetStringLoader = null;
                resSetException = ex;
            }

            // Both sources failing with exceptions is reported with both errors attached.
            if (resManException is not null && resSetException is not null)
            {
                throw new InternalErrorException(
                    new AggregateException(
                        resManException,
                        resSetException));
            }

            ResilientStringLoader? resilientResManStringLoader =
                resManStringLoader is not null
                ? new ResilientStringLoader(resManStringLoader)
                : null;

            ResilientStringLoader? resilientResSetStringLoader =
                resSetStringLoader is not null
                ? new ResilientStringLoader(resSetStringLoader)
                : null;

            StringLoader finalStringLoader;

            if (resilientResManStringLoader is not null && resilientResSetStringLoader is not null)
            {
                finalStringLoader = new CombinedStringLoader(
                    resilientResManStringLoader,
                    resilientResSetStringLoader);
            }
            else if (resilientResManStringLoader is not null)
            {
                finalStringLoader = resilientResManStringLoader;
            }
            else if (resilientResSetStringLoader is not null)
            {
                finalStringLoader = resilientResSetStringLoader;
            }
            else
            {
                // Reached when the ResourceManager loader threw and the resource stream was
                // absent: one source failed and the other was missing, so there is nothing to read
                // from.
                throw new InternalErrorException();
            }

            // Caching sits outermost, so a failure turned into null by a resilient wrapper is not
            // cached and is retried on the next call.
            this.stringLoader = new CachedStringLoader(finalStringLoader);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.stringLoader, disposing);
            base.Dispose(disposing);
        }

        public override string? GetString(string name, CultureInfo? culture)
        {
            return this.stringLoader?.GetString(name, culture);
        }
    }
}
