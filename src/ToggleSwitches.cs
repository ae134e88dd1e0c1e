/*
 * Creates a default ToggleSwitch and can add the disableAnimations style class to an existing one;
 * the class has no effect until a selector matches it.
 */
using Avalonia.Collections;
using Avalonia.Controls;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class ToggleSwitches
        {
            public static class Classes
            {
                public const string DisableAnimations = "disableAnimations";
            }

            public static void AddDisableAnimationsClass(ToggleSwitch toggleSwitch)
            {
                toggleSwitch.Classes.Add(Classes.DisableAnimations);
            }

            public static ToggleSwitch CreateToggleSwitch()
            {
                return new ToggleSwitch();
            }
        }
    }
}
