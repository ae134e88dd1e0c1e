/*
 * Creates progress bars and rings from one ProgressBar subclass. Rings are indeterminate bars with
 * the circle style class, sized 12, 32 or 40 with a stroke of 2, 3 or 5. The subclass keeps
 * ProgressBar's theme styles and ties the :indeterminate pseudo-class to the bar's own visibility.
 */
using System;

using Avalonia;
using Avalonia.Controls;

using AppUiFramework.Controls;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class ProgressBars
        {
            static class Classes
            {
                internal const string Circle = "circle";
            }

            public static ProgressBar CreateProgressRing()
            {
                ProgressBar result = new ProgressBarWithMemoryLeakWorkaround();
                result.Classes.Add(Classes.Circle);
                result.IsIndeterminate = true;
                return result;
            }

            public static ProgressBar CreateSmallProgressRing()
            {
                ProgressBar result = CreateProgressRing();
                result.Width = 12;
                result.Height = 12;
                ProgressRing.SetStrokeThickness(result, 2);
                return result;
            }

            public static ProgressBar CreateMediumProgressRing()
            {
                ProgressBar result = CreateProgressRing();
                result.Width = 32;
                result.Height = 32;
                ProgressRing.SetStrokeThickness(result, 3);
                return result;
            }

            public static ProgressBar CreateBigProgressRing()
            {
                ProgressBar result = CreateProgressRing();
                result.Width = 40;
                result.Height = 40;
                ProgressRing.SetStrokeThickness(result, 5);
                return result;
            }

            public static ProgressBar CreateProgressBar()
            {
                return new ProgressBarWithMemoryLeakWorkaround();
            }
        }

        class ProgressBarWithMemoryLeakWorkaround : ProgressBar
        {
            /// <summary>
            /// Styles are matched by style key, so without this override the subclass would not
            /// pick up the styles and template written for ProgressBar.
            /// </summary>
            protected override Type StyleKeyOverride => typeof(ProgressBar);

            /// <summary>
            /// Base runs first, so this assignment decides the final state. After any change to
            /// IsIndeterminate or IsVisible, :indeterminate is set only while the bar is both
            /// visible and indeterminate, so hiding the bar clears it. IsVisible is the bar's own
            /// flag, so hiding an ancestor does not trigger this.
            /// </summary>
            protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
            {
                base.OnPropertyChanged(change);
                if (change.Property == ProgressBar.IsIndeterminateProperty ||
                    change.Property == Visual.IsVisibleProperty)
                {
                    PseudoClasses.Set(":indeterminate", IsVisible && IsIndeterminate);
                }
            }
        }
    }
}
