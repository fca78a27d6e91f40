namespace Enterprise.Ui.Mmc.Common.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    
    /// <summary>
    /// Converts Visibility with two possible values (Visible and Collapsed) to boolean Value and back.
    /// </summary>
    public sealed class VisibilityToBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VisibilityToBooleanConverter"/> class.
        /// </summary>
        public VisibilityToBooleanConverter()
        {
            // Collapsed is the default; setting this to Hidden keeps the element's layout space
            // while it is invisible.
            InvisibleState = Visibility.Collapsed;
        }

        /// <summary>
        /// Gets or sets a value indicating whether converter 
        /// should use inverted conversion of Visibility to Boolean and vice versa.
        /// </summary>
        /// <value>
        /// <c>true</c> if Converter should use inverted conversion of Visibility 
        /// to Boolean and vice versa; otherwise, <c>false</c>.
        /// </value>
        public bool Inverted
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the converter
        /// should check resulting boolean value passed to Convert
        /// and use it as an unary negative operator "!" for the value.
        /// </summary>
        /// <value><c>true</c> if the converter should use unary negative 
        /// operator "!" for the boolean value; otherwise, <c>false</c>.</value>
        public bool Not
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Invisible state.
        /// </summary>
        /// <value>The invisible state.</value>
        public Visibility InvisibleState
        {
            get;
            set;
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Inverted swaps the two directions: Convert then maps bool to Visibility, and
            // ConvertBack maps Visibility to bool.
            if (!Inverted)
            {
                return VisibilityToBool(value);
            }

            return BoolToVisibility(value);
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!Inverted)
            {
                return BoolToVisibility(value);
            }

            return VisibilityToBool(value);
        }

        private object BoolToVisibility(object value)
        {
            if (value is bool)
            {
                // XOR with Not flips the input first: with Not set, false gives Visible and true
                // gives InvisibleState.
                return (bool)value ^ Not ? Visibility.Visible : InvisibleState;
            }

            // A value of the wrong type, including null, yields UnsetValue, so the binding uses
            // its fallback instead of throwing.
            return DependencyProperty.UnsetValue;
        }

        private object VisibilityToBool(object value)
        {
            if (value is Visibility)
            {
                // Hidden and Collapsed both count as false, so after a round trip a Hidden value
                // comes back as InvisibleState.
                return ((Visibility)value == Visibility.Visible) ^ Not;
            }

            return DependencyProperty.UnsetValue;
        }
    }
}
