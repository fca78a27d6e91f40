/*
 * Remembers which TimePicker template part last received keyboard focus so Up/Down commands know
 * which part to change, defaulting to hours when none has. GotFocus bubbles, so focus on any
 * element inside a part also marks that part, and the mark stays after focus leaves.
 */
using System.Windows;

namespace Enterprise.Ui.Mmc.Common.View
{
    internal sealed class TimePickerVisualState
    {
        public const string PartHours = "PART_Hours";
        public const string PartMinutes = "PART_Minutes";
        public const string PartMeridiem = "PART_Meridiem";

        public TimePickerVisualState()
        { }

        public TimePickerVisualState(UIElement hours, UIElement minutes, UIElement meridiem)
        {
            SetupFocusedPartUpdating(hours, PartHours);
            SetupFocusedPartUpdating(minutes, PartMinutes);
            SetupFocusedPartUpdating(meridiem, PartMeridiem);
        }

        public string GetFocusedOrDefaultPart()
        {
            return FocusedPart ?? DefaultPart;
        }

        private string FocusedPart { get; set; }

        private static string DefaultPart
        {
            get { return PartHours; }
        }

        private void SetupFocusedPartUpdating(UIElement part, string partName)
        {
            // Parts missing from the template are simply not tracked.
            if (part == null)
            {
                return;
            }

            part.GotFocus += (_, __) => FocusedPart = partName;
        }
    }
}
