/*
 * A WPF control that edits a TimeSpan through two NumericUpDown parts for hours and minutes plus a
 * Meridiem string. Data moves both ways: a new Value makes RefreshTime write hours, minutes and
 * meridiem into the parts, while a change in either part or in Meridiem makes HandleUserTimeUpdate
 * rebuild Value, with two flags keeping these paths from feeding back. Mode chooses between a time
 * of day in the culture's hour format and an interval limited by Minimum and Maximum. Up and Down
 * keys run class commands on whichever template part last had focus.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Enterprise.Common.ExtensionAlgorithms;
using Enterprise.Ui.Mmc.Common.AttachedBehaviour.AttachedProperties;
using Enterprise.Ui.Mmc.Common.Helpers;
using static Enterprise.Ui.Mmc.Common.View.TimePickerVisualState;

namespace Enterprise.Ui.Mmc.Common.View
{
    [TemplatePart(Name = PartHours, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = PartMinutes, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = PartMeridiem, Type = typeof(FrameworkElement))]
    public sealed class TimePicker
        : Control
    {
        /// <summary>
        /// Every change, whether from code or from user input, refreshes the parts and then raises
        /// ValueChanged.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = new DependencyPropertyRegisterer<TimeSpan, TimePicker>(nameof(Value))
        {
            DefaultValue = TimeSpan.Zero,
            OnValueChanged = (timePicker, oldValue, newValue) =>
            {
                // ReSharper disable PossibleNullReferenceException
                timePicker.ChangeTimeAndRaiseValueChangedEvent(oldValue, newValue);
                // ReSharper restore PossibleNullReferenceException
            }
        }.Register();

        /// <summary>
        /// A change of the designator rebuilds Value from the parts, just as a change of Hours or
        /// Minutes does.
        /// </summary>
        public static readonly DependencyProperty MeridiemProperty = new DependencyPropertyRegisterer<string, TimePicker>(nameof(Meridiem))
        {
            OnValueChanged = (timePicker, _, __) =>
            {
                // ReSharper disable PossibleNullReferenceException
                timePicker.HandleUserTimeUpdate();
                // ReSharper restore PossibleNullReferenceException
            }
        }.Register();

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<TimeSpan>), typeof(TimePicker));

        /// <summary>
        /// True while RefreshTime writes the parts, so their change notifications don't rebuild
        /// Value from a half-written state such as new hours with old minutes.
        /// </summary>
        private bool _ignoreTimePartChanges;
        private TimePickerMode _mode;
        private TimePickerVisualState _visualState = new TimePickerVisualState();
        private TimeSpan _minimum = TimeSpan.Zero;
        private TimeSpan _maximum = TimeSpan.FromDays(1);
        /// <summary>
        /// True while HandleUserTimeUpdate assigns Value, so the RefreshTime triggered by that
        /// assignment doesn't overwrite the parts the user is editing.
        /// </summary>
        private bool _handlingUserInput;

        /// <summary>
        /// Hour ranges, meridiem designators and hour conversion follow the culture of the thread
        /// that creates the control.
        /// </summary>
        private readonly DateTimeFormatInfoHelper _formatInfoHelper = new DateTimeFormatInfoHelper(System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat);
        /// <summary>
        /// Maps each template part name to what Up/Down does on it; all three part names are
        /// present, so lookup by the focused part finds an entry.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, Action<int>> _upDownCommandHandlersMap;

        static TimePicker()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TimePicker), new FrameworkPropertyMetadata(typeof(TimePicker)));

            // Registered with handledEventsToo, so clicks already handled by child elements still
            // reach the focus logic.
            EventManager.RegisterClassHandler(typeof(TimePicker), Mouse.MouseDownEvent, new MouseButtonEventHandler(SetFocusToSelfIfUnfocusableChildElementIsClicked), true);

            IncreaseCommand = SetupModificationCommand(nameof(IncreaseCommand), 1, Key.Up);
            DecreaseCommand = SetupModificationCommand(nameof(DecreaseCommand), -1, Key.Down);
        }

        public TimePicker()
        {
            Hours = new NumericUpDown(_formatInfoHelper.MinimumHours, _formatInfoHelper.MaximumHours) { FormatWithLeadingZeroes = true };
            Minutes = new NumericUpDown(DateTimeFormatInfoHelper.MinimumMinutes, DateTimeFormatInfoHelper.MaximumMinutes) { FormatWithLeadingZeroes = true };
            _upDownCommandHandlersMap = new System.Collections.Generic.Dictionary<string, Action<int>>{
                { PartHours, Hours.CyclicAdd },
                { PartMinutes, Minutes.CyclicAdd },
                { PartMeridiem, _ => Meridiem = ToggleMeridiem(Meridiem) }
            };

            foreach (var numericUpDown in new[] { Hours, Minutes })
            {
                // Edits of either part rebuild Value through HandleUserTimeUpdate.
                numericUpDown.ValueChanged += (_, __) => HandleUserTimeUpdate();
            }

            // Fills the parts and Meridiem from the default Value; RefreshState is not called
            // here, so part ranges stay as constructed until Mode, Minimum or Maximum changes.
            RefreshTime();
        }

        public TimeSpan Value
        {
            get { return (TimeSpan)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public string Meridiem
        {
            get { return (string)GetValue(MeridiemProperty); }
            private set { SetValue(MeridiemProperty, value); }
        }

        public NumericUpDown Hours { get; }
        public NumericUpDown Minutes { get; }

        public bool MeridiemVisible
        {
            // Computed on each read from the culture and Mode; no change notification is raised
            // for it.
            get { return _formatInfoHelper.MeridiemVisibility && Mode == TimePickerMode.TimeOfDay; }
        }

        public TimeSpan Minimum
        {
            get { return _minimum; }
            // Setters act only on a real change; RefreshState then adjusts part ranges and
            // redisplays Value.
            set { if (_minimum != value) { _minimum = value; RefreshState(); } }
        }

        public TimeSpan Maximum
        {
            get { return _maximum; }
            set { if (_maximum != value) { _maximum = value; RefreshState(); } }
        }

        public TimePickerMode Mode
        {
            private get { return _mode; }
            set { if (_mode != value) { _mode = value; RefreshState(); } }
        }

        public static RoutedCommand IncreaseCommand { get; }
        public static RoutedCommand DecreaseCommand { get; }

        /// <summary>
        /// Each new template gets a fresh focus tracker, dropping focus history from an earlier
        /// template; parts missing from the template come in as null and are not tracked.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // ReSharper disable PossibleNullReferenceException
            _visualState = new TimePickerVisualState(
                hours: GetTemplateChild(PartHours) as UIElement,
                minutes: GetTemplateChild(PartMinutes) as UIElement,
                meridiem: GetTemplateChild(PartMeridiem) as UIElement);
            // ReSharper restore PossibleNullReferenceException
        }

        private void HandleUserTimeUpdate()
        {
            // Skipped while RefreshTime writes the parts.
            if (_ignoreTimePartChanges)
            {
                return;
            }

            try
            {
                // Set before assigning Value so the change callback's RefreshTime leaves the parts
                // alone; the finally block clears it even when an exception escapes.
                _handlingUserInput = true;
                switch (Mode)
                {
                    case TimePickerMode.TimeOfDay:
                        // The displayed hour is read together with Meridiem and converted to a
                        // 24-hour value by the format helper; seconds are set to zero.
                        var userInputHours = new HoursAndMeridiem(Hours.CoercedValue, Meridiem);
                        int newHour24Value = _formatInfoHelper.RecalculateHoursFromCurrentFormatTo24Format(userInputHours);
                        Value = new TimeSpan(newHour24Value, Minutes.CoercedValue, 0);
                        break;

                    case TimePickerMode.Interval:
                        // Hours may exceed 23 here, since the Hours maximum can reach 99 in this
                        // mode; for example 26 hours and 30 minutes gives one day 02:30.
                        var newTimeSpanValue = new TimeSpan(Hours.CoercedValue, Minutes.CoercedValue, 0);
                        Value = newTimeSpanValue.GetValueInRange(Minimum, Maximum);
                        // If bounding changed the value, the parts no longer match Value, so the
                        // flag is cleared early to let RefreshTime write the bounded value back
                        // into them.
                        if (Value != newTimeSpanValue)
                        {
                            _handlingUserInput = false;
                            RefreshTime();
                        }
                        break;

                    default:
                        throw new InvalidEnumArgumentException("Unexpected TimePickerMode.");
                }
            }
            finally
            {
                _handlingUserInput = false;
            }
        }

        private static RoutedCommand SetupModificationCommand(string commandName, int deltaValue, Key key)
        {
            var command = new RoutedCommand(commandName, typeof(TimePicker));
            // The binding belongs to the class, so every TimePicker shares it; deltaValue is
            // captured, +1 for Increase and -1 for Decrease.
            CommandManager.RegisterClassCommandBinding(typeof(TimePicker), new CommandBinding(command, (sender, _) => ((TimePicker)sender).ModifyTimePartThatHasFocus(deltaValue)));
            // The gestures are plain Up and Down arrow keys with no modifiers.
            CommandManager.RegisterClassInputBinding(typeof(TimePicker), new InputBinding(command, new KeyGesture(key)));
            return command;
        }

        private static void SetFocusToSelfIfUnfocusableChildElementIsClicked(object sender, MouseButtonEventArgs eventArgs)
        {
            var timePicker = (TimePicker)sender;
            // When focus is already inside the picker, clicks are left to the children; otherwise
            // the picker takes focus itself, and the event becomes handled only when Focus
            // succeeds, keeping any earlier Handled value.
            if (timePicker.IsKeyboardFocusWithin)
            {
                return;
            }
            // ReSharper disable once PossibleNullReferenceException
            eventArgs.Handled = timePicker.Focus() || eventArgs.Handled;
        }

        private void ModifyTimePartThatHasFocus(int deltaValue)
        {
            // Falls back to the hours part when no part has had focus yet; the meridiem handler
            // ignores the delta and just toggles.
            string watchedPart = _visualState.GetFocusedOrDefaultPart();
            Action<int> upDownCommandHandler = _upDownCommandHandlersMap[watchedPart];
            upDownCommandHandler(deltaValue);
        }

        private void RefreshState()
        {
            switch (Mode)
            {
                // ReSharper disable PossibleNullReferenceException
                case TimePickerMode.TimeOfDay:
                    // Only the Hours bounds and the Minutes maximum change with Mode;
                    // Minutes.Minimum keeps its constructed value in both modes.
                    Hours.Minimum = _formatInfoHelper.MinimumHours;
                    Hours.Maximum = _formatInfoHelper.MaximumHours;
                    Minutes.Maximum = DateTimeFormatInfoHelper.MaximumMinutes;
                    break;

                case TimePickerMode.Interval:
                    Hours.Minimum = 0;
                    // Interval hours are capped at 99; for example a Maximum of 150 hours allows
                    // 99, and a Maximum of one day allows 24.
                    Hours.Maximum = Math.Min((int)Maximum.TotalHours, 99);
                    // Minutes are capped by the interval's total minutes; a Maximum of 00:30
                    // allows at most 30 unless MaximumMinutes is lower.
                    Minutes.Maximum = Math.Min((int)Maximum.TotalMinutes, DateTimeFormatInfoHelper.MaximumMinutes);
                    break;
                // ReSharper restore PossibleNullReferenceException
                default:
                    throw new InvalidEnumArgumentException("Unexpected TimePickerMode.");
            }

            // Redisplays Value under the new ranges.
            RefreshTime();
        }

        private void RefreshTime()
        {
            // During user input the parts already hold what the user typed, so writing Value back
            // is skipped.
            if (_handlingUserInput)
            {
                return;
            }

            switch (Mode)
            {
                case TimePickerMode.TimeOfDay:
                    // Bounds the value to 00:00:00 through 23:59:59 before splitting it into hour,
                    // meridiem and minutes.
                    var correctedValue = Value.GetValueInRange(TimeSpan.Zero, LatestTimeOfDay);

                    var newHourAndMeridiem = _formatInfoHelper.RecalculateHoursFrom24FormatToCurrentFormat(correctedValue.Hours);
                    // Таймпикер либо обновляет значение по пользовательскому вводу, но тогда значение всегда кратно 1,
                    // либо рефрешится любым другим образом, но тогда всё равно происходит просто установка того же значения в NumericUpDown'ы.
                    _ignoreTimePartChanges = true;
                    SetHours(newHourAndMeridiem.Hours);
                    SetMinutes(correctedValue);
                    SetMeridiem(newHourAndMeridiem.Meridiem);
                    _ignoreTimePartChanges = false;

                    break;

                case TimePickerMode.Interval:
                    var newValue = Value;
                    _ignoreTimePartChanges = true;

                    // Hours come from TotalHours truncated, so one day 02:30 shows 26 hours and 30
                    // minutes; seconds are not shown.
                    SetHours((int)newValue.TotalHours);
                    SetMinutes(newValue);
                    // Rewrites the current designator, so Meridiem stays unchanged in this mode.
                    SetMeridiem(Meridiem);

                    _ignoreTimePartChanges = false;
                    break;

                default:
                    throw new InvalidEnumArgumentException("Unexpected TimePickerMode.");
            }
        }

        private void SetMeridiem(string newValue)
        {
            if (Meridiem != newValue)
            {
                Meridiem = newValue;
            }
        }

        private void SetMinutes(TimeSpan value)
        {
            // Uses the minutes component, not TotalMinutes: 02:05 shows 5.
            Minutes.NumericValue = value.Minutes;
        }

        private void SetHours(int hour)
        {
            Hours.NumericValue = hour;
        }

        private void ChangeTimeAndRaiseValueChangedEvent(TimeSpan oldValue, TimeSpan newValue)
        {
            // Refreshing first means the parts already show the new value when ValueChanged
            // handlers run.
            RefreshTime();
            RaiseEvent(new RoutedPropertyChangedEventArgs<TimeSpan>(oldValue, newValue, ValueChangedEvent));
        }

        private string ToggleMeridiem(string value)
        {
            // Only the AM designator turns into PM; PM and any other value, null included, turn
            // into AM.
            return value == _formatInfoHelper.AMDesignator ? _formatInfoHelper.PMDesignator : _formatInfoHelper.AMDesignator;
        }

        /// <summary>
        /// 23:59:59, the latest time of day the picker shows.
        /// </summary>
        private static readonly TimeSpan LatestTimeOfDay = new TimeSpan(23, 59, 59);
    }
}
