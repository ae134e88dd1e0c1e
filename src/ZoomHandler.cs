/*
 * Holds one zoom level for the whole application, read from PlasticGuiConfig when the instance is
 * created. The level is clamped to 0.5 to 4.0 and rounded to two decimals. The zoom in, out and
 * reset commands change it, push the new value to every registered listener, then save it to the
 * configuration. A listener receives the current level as soon as it registers.
 */
using System.Collections.Generic;
using System.Windows.Input;

using PlasticAvalonia.Ui;
using Avalonia.Controls;
using System;
using System.Threading;
using Avalonia.Input;
using Avalonia.Platform.Storage;

using PlasticGui;

namespace AppUiFramework
{
    public class ZoomHandler
    {
        public interface IChangedListener
        {
            void ZoomLevelChanged(double zoomLevel);
        }
        
        /// <summary>
        /// Created on first access; CompareExchange keeps whichever instance was stored first if
        /// two threads race.
        /// </summary>
        public static ZoomHandler Instance
        {
            get
            {
                Interlocked.CompareExchange(ref mInstance, new ZoomHandler(), null);
                return mInstance;
            }
        }

        public double ZoomLevel
        {
            get => mZoomLevel;
        }

        /// <summary>
        /// Resolved through Instance on each access, so after ClearInstance the commands belong to
        /// the new handler.
        /// </summary>
        public static ICommand ZoomInCommand
        {
            get => Instance.mZoomInCommand;
        }
        
        public static ICommand ZoomOutCommand
        {
            get => Instance.mZoomOutCommand;
        }
        
        public static ICommand ZoomResetCommand
        {
            get => Instance.mZoomResetCommand;
        }

        ZoomHandler()
        {
            mChangedListeners = new List<IChangedListener>();
            mZoomLevel = AdjustMaxMinZoomLevel(PlasticGuiConfig.Get().Configuration.ZoomLevel);
            mZoomInCommand = new Command(ZoomIn);
            mZoomOutCommand = new Command(ZoomOut);
            mZoomResetCommand = new Command(ResetZoom);
        }

        /// <summary>
        /// The next Instance access builds a fresh handler from the saved configuration, with no
        /// listeners; earlier listeners stay with the dropped handler.
        /// </summary>
        public static void ClearInstance()
        {
            mInstance = null;
        }

        /// <summary>
        /// Each call returns new KeyBinding objects; the numpad gestures map to the same commands
        /// as the main ones.
        /// </summary>
        public static KeyBinding[] BuildKeyBindings()
        {
            return new []
            {
                new KeyBinding {  Gesture = GetPlasticShortcut.ForZoomIn, Command = ZoomInCommand },
                new KeyBinding {  Gesture = GetPlasticShortcut.ForZoomInNumPad, Command = ZoomInCommand },
                new KeyBinding {  Gesture = GetPlasticShortcut.ForZoomOut, Command = ZoomOutCommand },
                new KeyBinding {  Gesture = GetPlasticShortcut.ForZoomReset, Command = ZoomResetCommand },
                new KeyBinding{  Gesture = GetPlasticShortcut.ForZoomResetNumPad, Command = ZoomResetCommand },
            };
        }

        /// <summary>
        /// Duplicates are not checked, so a listener added twice is notified twice, and each Remove
        /// drops one entry.
        /// </summary>
        public void RegisterChangedListener(IChangedListener changedListener)
        {
            mChangedListeners.Add(changedListener);
            changedListener.ZoomLevelChanged(mZoomLevel);
        }
        
        public void UnregisterChangedListener(IChangedListener changedListener)
        {
            mChangedListeners.Remove(changedListener);
        }

        /// <summary>
        /// Levels are rounded to two decimals, so this checks for a value within 0.001 of 1; e.g.
        /// 1.0 counts as default and 1.1 does not.
        /// </summary>
        public bool IsDefaultZoomLevel(double zoomLevel)
        {
            return Math.Abs(zoomLevel - 1) < 0.001;
        }

        void ZoomIn()
        {
            // For example, 1.0 plus 0.1 gives 1.1. At 4.0 the sum 4.1 is clamped back to 4.0, and
            // listeners are still notified and the value saved.
            mZoomLevel = AdjustMaxMinZoomLevel(mZoomLevel + ZOOM_LEVEL_STEP);
            NotifyZoomLevelChanged();
        }

        void ZoomOut()
        {
            mZoomLevel = AdjustMaxMinZoomLevel(mZoomLevel - ZOOM_LEVEL_STEP);
            NotifyZoomLevelChanged();
        }

        /// <summary>
        /// 1 lies inside the range, so no clamping is applied.
        /// </summary>
        void ResetZoom()
        {
            mZoomLevel = 1;
            NotifyZoomLevelChanged();
        }

        /// <summary>
        /// Listeners are updated before the value is written to the configuration.
        /// </summary>
        void NotifyZoomLevelChanged()
        {
            NotifyListeners();
            SaveZoomLevel();
        }
        
        void SaveZoomLevel()
        {
            PlasticGuiConfig.Get().Configuration.ZoomLevel = mZoomLevel;
            PlasticGuiConfig.Get().Save();
        }

        /// <summary>
        /// CanExecute returns true, and CanExecuteChanged discards subscribers, so the event never
        /// fires.
        /// </summary>
        class Command: ICommand
        {
            public Command(Action action)
            {
                mAction = action;
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                mAction();
            }

            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            readonly Action mAction;
        }
        
        const double ZOOM_LEVEL_STEP = 0.1;
        internal const double MAX_ZOOM_LEVEL = 4.0;
        internal const double MIN_ZOOM_LEVEL = 0.5;
        
        double mZoomLevel;
        readonly List<IChangedListener> mChangedListeners;
        readonly ICommand mZoomInCommand;
        readonly ICommand mZoomOutCommand;
        readonly ICommand mZoomResetCommand;
        
        static ZoomHandler mInstance;

        /// <summary>
        /// Clamps, then rounds; e.g. 0.3 gives 0.5 and 1.234 gives 1.23.
        /// </summary>
        double AdjustMaxMinZoomLevel(double zoomLevel)
        {
            return Math.Round(Math.Min(Math.Max(zoomLevel, MIN_ZOOM_LEVEL), MAX_ZOOM_LEVEL), 2);
        }

        void NotifyListeners()
        {
            foreach (IChangedListener changedListener in mChangedListeners)
            {
                changedListener.ZoomLevelChanged(mZoomLevel);
            }
        }
    }
}
