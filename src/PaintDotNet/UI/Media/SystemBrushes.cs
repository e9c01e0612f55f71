/*
 * Lazily creates, freezes and caches one SystemBrush per system color, stored in a fixed array
 * indexed by the color's key. The static constructor subscribes to
 * SystemEvents.UserPreferenceChanged. Each time that event fires, every brush created so far is
 * invalidated so its device resources are rebuilt with the current color. A single lock covers
 * both creating brushes and invalidating them.
 */
using System.Threading;
using Microsoft.Win32;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;

namespace PaintDotNet.UI.Media
{
    /// <summary>
    /// Provides <see cref="SystemBrush"/> instances for each system color.
    /// </summary>
    internal static class SystemBrushes
    {
        /// <summary>
        /// The lock serializes brush creation against the invalidation loop, which runs on
        /// whichever thread raises the system event.
        /// </summary>
        private static readonly Lock sync;
        private static readonly SystemBrush[] brushes;

        static SystemBrushes()
        {
            sync = new();
            // The slot index is the color key cast to int, so only keys from 0 to 29 fit. A larger
            // key would throw IndexOutOfRangeException in GetSystemBrush.
            brushes = new SystemBrush[30];
            SystemEvents.UserPreferenceChanged += OnUserPreferenceChanged;
        }

        /// <summary>
        /// Slots still null are skipped; they have no brush whose resources could be stale.
        /// Invalidate bumps each brush's version even though the brush is frozen.
        /// </summary>
        private static void OnUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            using (sync.EnterScope())
            {
                for (int i = 0; i < brushes.Length; i++)
                {
                    brushes[i]?.Invalidate();
                }
            }
        }

        private static SystemBrush GetSystemBrush(SystemColor systemColor)
        {
            // The unlocked null check lets later calls skip the lock. The ??= inside the lock
            // stops two threads that both passed the check from storing two different brushes.
            int index = (int)systemColor.Key;
            if (brushes[index] is null)
            {
                using (sync.EnterScope())
                {
                    ref var brushRef = ref brushes[index];
                    // The brush is frozen before it is written to the shared slot, so other
                    // threads only ever see the frozen instance.
                    brushRef ??= new SystemBrush(systemColor).EnsureFrozen();
                }
            }

            return brushes[index];
        }

        /// <summary>
        /// Every accessor goes through GetSystemBrush, so repeated reads of the same color return
        /// one cached instance.
        /// </summary>
        public static SystemBrush ActiveBorder => GetSystemBrush(SystemColors.ActiveBorder);
        public static SystemBrush ActiveCaption => GetSystemBrush(SystemColors.ActiveCaption);
        public static SystemBrush ActiveCaptionText => GetSystemBrush(SystemColors.ActiveCaptionText);
        public static SystemBrush AppWorkspace => GetSystemBrush(SystemColors.AppWorkspace);
        public static SystemBrush Control => GetSystemBrush(SystemColors.Control);
        public static SystemBrush ControlDark => GetSystemBrush(SystemColors.ControlDark);
        public static SystemBrush ControlDarkDark => GetSystemBrush(SystemColors.ControlDarkDark);
        public static SystemBrush ControlLight => GetSystemBrush(SystemColors.ControlLight);
        public static SystemBrush ControlLightLight => GetSystemBrush(SystemColors.ControlLightLight);
        public static SystemBrush ControlText => GetSystemBrush(SystemColors.ControlText);
        public static SystemBrush Desktop => GetSystemBrush(SystemColors.Desktop);
        public static SystemBrush GradientActiveCaption => GetSystemBrush(SystemColors.GradientActiveCaption);
        public static SystemBrush GradientInactiveCaption => GetSystemBrush(SystemColors.GradientInactiveCaption);
        public static SystemBrush GrayText => GetSystemBrush(SystemColors.GrayText);
        public static SystemBrush Highlight => GetSystemBrush(SystemColors.Highlight);
        public static SystemBrush HighlightText => GetSystemBrush(SystemColors.HighlightText);
        public static SystemBrush HotTrack => GetSystemBrush(SystemColors.HotTrack);
        public static SystemBrush InactiveBorder => GetSystemBrush(SystemColors.InactiveBorder);
        public static SystemBrush InactiveCaption => GetSystemBrush(SystemColors.InactiveCaption);
        public static SystemBrush InactiveCaptionText => GetSystemBrush(SystemColors.InactiveCaptionText);
        public static SystemBrush Info => GetSystemBrush(SystemColors.Info);
        public static SystemBrush InfoText => GetSystemBrush(SystemColors.InfoText);
        public static SystemBrush Menu => GetSystemBrush(SystemColors.Menu);
        public static SystemBrush MenuBar => GetSystemBrush(SystemColors.MenuBar);
        public static SystemBrush MenuHighlight => GetSystemBrush(SystemColors.MenuHighlight);
        public static SystemBrush MenuText => GetSystemBrush(SystemColors.MenuText);
        public static SystemBrush ScrollBar => GetSystemBrush(SystemColors.ScrollBar);
        public static SystemBrush Window => GetSystemBrush(SystemColors.Window);
        public static SystemBrush WindowFrame => GetSystemBrush(SystemColors.WindowFrame);
        public static SystemBrush WindowText => GetSystemBrush(SystemColors.WindowText);
    }
}
