/*
 * Helpers for deciding whether a file type comes from the app itself and for creating file types
 * so that load failures are reported rather than thrown.
 */
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.FileTypes
{
    internal static class FileTypeHelpers
    {
        /// <summary>
        /// An object reference is unwrapped to its innermost target before checking; the recursion
        /// ends once the innermost reference is the object itself.
        /// </summary>
        public static bool IsBuiltInFileType(object fileType)
        {
            if (fileType is IObjectRef objRef)
            {
                IObjectRef inner = objRef.GetInnermostRef();

                if (inner != fileType)
                {
                    return IsBuiltInFileType(inner);
                }
            }

            // Built in means the runtime type is defined in the same assembly as Program.
            return fileType.GetType().Assembly == typeof(Program).Assembly;
        }

        public static IFileType TryCreateWithErrorReporting<T>(IServiceProvider services, Func<T> factoryFn)
            where T : class, IFileType
        {
            Validate.Begin()
                .IsNotNull(services, nameof(services))
                .IsNotNull(factoryFn, nameof(factoryFn))
                .Check();

            using var _ = Systrace.BeginEvent(typeof(T).Name);

            try
            {
                return factoryFn();
            }
            catch (Exception ex) when (!ex.IsCriticalException())
            {
                var pluginErrorService = services.GetService<IPluginErrorService>();

                if (pluginErrorService != null)
                {
                    pluginErrorService?.ReportPluginLoadError(PluginType.FileType, typeof(T).Assembly, typeof(T), ex);
                    return null;
                }
                else
                {
                    throw;
                }
            }
        }
    }
}
