/*
 * Keeps PdnResources.Culture in step with the UI language setting. Initialize creates one shared
 * instance whose constructor subscribes to the setting's change event, and Dispose removes that
 * subscription. Instance throws until Initialize has run.
 */
using PaintDotNet.Resources;
using PaintDotNet.Runtime;
using PaintDotNet.Settings;
using PaintDotNet.Settings.App;
using System;
using System.Globalization;
using System.Resources;

namespace PaintDotNet.AppModel
{
    internal sealed class ResourcesService
        : IDisposable
    {
        #region Singleton

        private static ResourcesService? instance;
        public static ResourcesService Instance
        {
            get
            {
                if (instance is null)
                {
                    ExceptionUtil.ThrowInvalidOperationException("Must call Initialize() first");
                }

                return instance!;
            }
        }

        /// <summary>
        /// Repeated calls are ignored, so only one instance exists and the handler is subscribed
        /// once.
        /// </summary>
        public static void Initialize()
        {
            if (instance is null)
            {
                instance = new ResourcesService();
            }
        }

        #endregion

        private ResourcesService()
        {
            AppSettings.Instance.UI.Language.ValueChangedT += OnLanguageValueChanged;
        }

        ~ResourcesService() => Dispose(false);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only explicit disposal unsubscribes; the finalizer path does nothing here.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                AppSettings.Instance.UI.Language.ValueChangedT -= OnLanguageValueChanged;
            }
        }

        /// <summary>
        /// Switching the setting to, say, a French CultureInfo sets the resource culture to that
        /// same object at once.
        /// </summary>
        private void OnLanguageValueChanged(object? sender, SettingValueChangedEventArgs<CultureInfo> e)
        {
            PdnResources.Culture = e.NewValue;
        }
    }
}
