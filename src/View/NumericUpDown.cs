/*
 * Provides an integer spinner that stores its value as text in the Value dependency property and
 * exposes it as an integer through NumericValue, which parses on read and formats on write. The
 * static constructor registers the properties, a bubbling ValueChanged event raised on each Value
 * change, and Up/Down key bindings for commands that step NumericValue by Change within Minimum
 * and Maximum unless SpinningEnabled is false. Maximum also drives MaxDigits, the width used for
 * zero-padded formatting.
 */
namespace Enterprise.Ui.Mmc.Common.View
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;

    using Enterprise.Common;
    using Enterprise.Ui.Mmc.Common.AttachedBehaviour.AttachedProperties;

    /// <summary>
    /// A numeric up/down UI element which can execute commands (e.g. during 'spinning').
    /// Increasing and decreasing keep the number within the supplied minimum and maximum.
    /// </summary>
    public sealed class NumericUpDown : Control
    {
        // props // these are dependency properties to facilitate the following:
        //  - binding to view model
        //  - support Style including setters
        //  - easier to coerce logic if needed
        // resharper disable InconsistentNaming
        public static readonly DependencyProperty ValueProperty;
        /// <summary>
        /// Key of a read-only property, so only code holding the key can set it; the Maximum change
        /// callback does this with GetMaxDigits of the new maximum.
        /// </summary>
        public static readonly DependencyPropertyKey MaxDigitsProperty;
        public static readonly DependencyProperty MinimumProperty;
        public static readonly DependencyProperty MaximumProperty;
        public static readonly DependencyProperty ChangeProperty;
        public static readonly DependencyProperty SpinningEnabledProperty;
        public static readonly RoutedEvent ValueChangedEvent;

        /// <summary>
        /// Registration defaults; the MaxDigits default is derived from DefaultMaxValue, giving 3
        /// for 100.
        /// </summary>
        private const int DefaultMinValue = 0;
        private const int DefaultValue = 0;
        private const int DefaultMaxValue = 100;
        private const int DefaultChange = 1;

        static NumericUpDown()
        {
            // Value is text, so reformatting "7" to "007" counts as a change and still raises
            // ValueChanged through OnValueChanged.
            ValueProperty =
                new DependencyPropertyRegisterer<string, NumericUpDown>(
                    "Value")
                {
                    DefaultValue = DefaultValue.ToString(CultureInfo.InvariantCulture),
                    OnValueChanged =
                        (control, oldValue, newValue) => control.OnValueChanged(oldValue, newValue)
                }
                .Register();

            MaxDigitsProperty =
                new DependencyPropertyRegisterer<int, NumericUpDown>(
                    "MaxDigits")
                {
                    DefaultValue = GetMaxDigits(DefaultMaxValue)
                }.RegisterReadOnly();

            // Re-runs coercion on Maximum and Value so any coercion they define sees the new lower
            // bound.
            MinimumProperty = new DependencyPropertyRegisterer<int, NumericUpDown>(
                "Minimum")
                {
                    DefaultValue = DefaultMinValue,
                    OnValueChanged = (element, _, __) =>
                    {
                        element.CoerceValue(MaximumProperty);
                        element.CoerceValue(ValueProperty);
                    }
                }
                .Register();

            // Re-runs coercion on Value and recomputes the read-only MaxDigits from the new
            // maximum.
            MaximumProperty = new DependencyPropertyRegisterer<int, NumericUpDown>(
                "Maximum")
                {
                    DefaultValue = DefaultMaxValue,
                    OnValueChanged = (element, _, newValue) =>
                    {
                        element.CoerceValue(ValueProperty);
                        element.SetValue(MaxDigitsProperty, GetMaxDigits(newValue));
                    }
                }.Register();

            // The validator accepts only positive step sizes, so Increase always moves up and
            // Decrease always moves down.
            ChangeProperty =
                new DependencyPropertyRegisterer<int, NumericUpDown>(
                    "Change")
                {
                    DefaultValue = DefaultChange,
                    ValueValidator = change => change > 0
                }.Register();

            SpinningEnabledProperty =
                new DependencyPropertyRegisterer<bool, NumericUpDown>(
                    "SpinningEnabled")
                {
                    DefaultValue = true
                }.Register();

            // Bubbling, so ancestors can handle ValueChanged from any NumericUpDown inside them.
            ValueChangedEvent = EventManager.RegisterRoutedEvent(
                "ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<string>),
                typeof(NumericUpDown));

            InitializeCommands();

            // The mouse-down class handler is registered with handledEventsToo set to true, so it
            // still runs when a templated child has already handled the click.
            var thisType = typeof(NumericUpDown);

            // Listen for mouse button down to set focus.
            EventManager.RegisterClassHandler(
                thisType, Mouse.MouseDownEvent, new MouseButtonEventHandler(OnMouseButtonDown), true);

            // Reset the DefaultStyleKey so the default style of this type is used.
            DefaultStyleKeyProperty.OverrideMetadata(thisType, new FrameworkPropertyMetadata(thisType));
        }

        public NumericUpDown()
        {
            // disable pasting into TextBox
            DataObject.AddPastingHandler(this, DisablePasteInControl);
        }

        /// <summary>
        /// Minimum is assigned before Maximum, and each write triggers the callbacks registered in
        /// the static constructor.
        /// </summary>
        public NumericUpDown(int minimum, int maximum)
        {
            Guard.CheckTrue(minimum <= maximum, "minimum should not exceed maximum");
            DataObject.AddPastingHandler(this, DisablePasteInControl);
            Minimum = minimum;
            Maximum = maximum;
        }

        public string Value
        {
            get
            {
                return (string)GetValue(ValueProperty);
            }

            set
            {
                SetValue(ValueProperty, value);
            }
        }

        /// <summary>
        /// The getter parses with int.Parse: a null or empty Value reads as Minimum, "007" reads as
        /// 7, and non-numeric text makes it throw. The setter formats through GetFormat, so with
        /// leading zeroes and Maximum 100, writing 5 stores "005".
        /// </summary>
        public int NumericValue
        {
            get
            {
                return string.IsNullOrEmpty(Value) ? Minimum : int.Parse(Value);
            }

            set
            {
                Value = value.ToString(GetFormat());
            }
        }

        /// <summary>
        /// Clamps NumericValue into range without writing it back.
        /// </summary>
        public int CoercedValue
        {
            get { return GetCoerced(this.NumericValue); }
        }

        /// <summary>
        /// Computed from Maximum on each read, not read from MaxDigitsProperty.
        /// </summary>
        public int MaxDigits
        {
            get { return GetMaxDigits(Maximum); }
        }

        public int Minimum
        {
            get
            {
                return (int)GetValue(MinimumProperty);
            }

            set
            {
                SetValue(MinimumProperty, value);
            }
        }

        public int Maximum
        {
            get
            {
                return (int)GetValue(MaximumProperty);
            }

            set
            {
                SetValue(MaximumProperty, value);
            }
        }

        public int Change
        {
            get
            {
                return (int)GetValue(ChangeProperty);
            }

            set
            {
                SetValue(ChangeProperty, value);
            }
        }

        public bool SpinningEnabled
        {
            get
            {
                return (bool)GetValue(SpinningEnabledProperty);
            }

            set
            {
                SetValue(SpinningEnabledProperty, value);
            }
        }

        /// <summary>
        /// Plain CLR property: changing it does not reformat the current Value until the next write
        /// or EnforceValue.
        /// </summary>
        public bool FormatWithLeadingZeroes
        {
            private get; set;
        }

        public static RoutedCommand IncreaseCommand { get; private set; }

        public static RoutedCommand DecreaseCommand { get; private set; }

        // events
        public event RoutedPropertyChangedEventHandler<string> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        /// <summary>
        /// Round-trips the value through parse and format to normalise the text; with leading
        /// zeroes and MaxDigits 3, "7" becomes "007", and an empty Value becomes Minimum.
        /// </summary>
        public void EnforceValue()
        {
            this.NumericValue = this.NumericValue;
        }

        /// <summary>
        /// Adds with wrap-around over the inclusive range; % binds tighter than +, so only value
        /// modulo the range size is added. With Minimum 0 and Maximum 59 (60 numbers), 58 plus 5
        /// gives 63 and 63 % 60 = 3; 2 plus -5 gives -3, which the Minimum check lifts to 57.
        /// </summary>
        public void CyclicAdd(int value)
        {
            var numbers = Maximum - Minimum + 1;
            var valueOfSum = this.NumericValue + value % numbers;

            if (valueOfSum < Minimum)
            {
                valueOfSum = valueOfSum + numbers;
            }

            this.NumericValue = Minimum + (valueOfSum - Minimum) % numbers;
        }

        /// <summary>
        /// Writes the clamped value only when the argument falls outside the range; an in-range
        /// argument leaves Value as it is.
        /// </summary>
        public void SetValueCoerced(int value)
        {
            int coercedValue = GetCoerced(value);
            if (value != coercedValue)
            {
                this.NumericValue = coercedValue;
            }
        }

        /// <summary>
        /// With range 0 to 100, 150 gives 100, -3 gives 0 and 42 stays 42.
        /// </summary>
        private int GetCoerced(int value)
        {
            return Math.Min(this.Maximum, Math.Max(this.Minimum, value));
        }

        /// <summary>
        /// Takes focus on the first click so the Up/Down key bindings reach the control; Handled
        /// becomes true only if Focus succeeds, otherwise it keeps its earlier state.
        /// </summary>
        private static void OnMouseButtonDown(object sender, MouseButtonEventArgs eventArgs)
        {
            var numericUpDown = (NumericUpDown)sender;
            if (!numericUpDown.IsKeyboardFocusWithin)
            {
                eventArgs.Handled = numericUpDown.Focus() || eventArgs.Handled;
            }
        }

        private static void DisablePasteInControl(object sender, DataObjectEventArgs e)
        {
            e.CancelCommand();
        }

        /// <summary>
        /// "D" prints the integer unpadded; "D" plus MaxDigits, for example "D3", pads with zeroes
        /// to that width.
        /// </summary>
        private string GetFormat()
        {
            return this.FormatWithLeadingZeroes ? "D" + MaxDigits : "D";
        }

        /// <summary>
        /// Class-level bindings apply to every instance: the Up arrow runs IncreaseCommand and the
        /// Down arrow runs DecreaseCommand, each routed to the static handlers below.
        /// </summary>
        private static void InitializeCommands()
        {
            var thisType = typeof(NumericUpDown);
            IncreaseCommand = new RoutedCommand("IncreaseCommand", thisType);
            CommandManager.RegisterClassCommandBinding(thisType,
                new CommandBinding(IncreaseCommand, OnIncreaseCommand));
            CommandManager.RegisterClassInputBinding(
                thisType, new InputBinding(IncreaseCommand, new KeyGesture(Key.Up)));

            DecreaseCommand = new RoutedCommand("DecreaseCommand", thisType);
            CommandManager.RegisterClassCommandBinding(thisType,
                new CommandBinding(DecreaseCommand, OnDecreaseCommand));
            CommandManager.RegisterClassInputBinding(
                thisType, new InputBinding(DecreaseCommand, new KeyGesture(Key.Down)));
        }

        /// <summary>
        /// The sender is the instance the class binding fired on; the as-check ignores any other
        /// sender.
        /// </summary>
        private static void OnIncreaseCommand(object sender, ExecutedRoutedEventArgs unused)
        {
            var numericUpDown = sender as NumericUpDown;
            if (numericUpDown != null)
            {
                numericUpDown.OnIncrease();
            }
        }

        private static void OnDecreaseCommand(object sender, ExecutedRoutedEventArgs unused)
        {
            var numericUpDown = sender as NumericUpDown;
            if (numericUpDown != null)
            {
                numericUpDown.OnDecrease();
            }
        }

        /// <summary>
        /// Counts the decimal digits of a positive maxValue: 100 gives (int)2 + 1 = 3, and 99 gives
        /// (int)1.99… + 1 = 2.
        /// </summary>
        private static int GetMaxDigits(int maxValue)
        {
            return (int)Math.Log10(maxValue) + 1;
        }

        /// <summary>
        /// Steps up by Change and caps the result at Maximum, so 98 with Change 5 and Maximum 100
        /// becomes 100; does nothing while SpinningEnabled is false.
        /// </summary>
        private void OnIncrease()
        {
            if (this.SpinningEnabled)
            {
                this.NumericValue = Math.Min(this.NumericValue + Change, this.Maximum);
            }
        }

        /// <summary>
        /// Mirror of OnIncrease: steps down by Change and stops at Minimum.
        /// </summary>
        private void OnDecrease()
        {
            if (this.SpinningEnabled)
            {
                this.NumericValue = Math.Max(this.NumericValue - Change, this.Minimum);
            }
        }

        /// <summary>
        /// Wraps the old and new text into routed event args tagged with ValueChangedEvent and
        /// raises them from this element.
        /// </summary>
        private void OnValueChanged(string oldValue, string newValue)
        {
            OnValueChanged(new RoutedPropertyChangedEventArgs<string>(
                               oldValue, newValue, ValueChangedEvent));
        }

        private void OnValueChanged(RoutedPropertyChangedEventArgs<string> args)
        {
            RaiseEvent(args);
        }
    }
}
