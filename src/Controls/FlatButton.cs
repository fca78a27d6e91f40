namespace Enterprise.Ui.Mmc.Common.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Flat-styled button.
    /// </summary>
    public class FlatButton : Button
    {
        /// <summary>
        /// Initializes static members of the 
        /// <see cref="FlatButton" /> class.
        /// </summary>
        static FlatButton()
        {
            // Without this key override the control would use the default Button style instead of
            // the flat style defined for FlatButton.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(FlatButton), 
                new FrameworkPropertyMetadata(typeof(FlatButton)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlatButton"/> class.
        /// </summary>
        public FlatButton()
        {
        }
    }
}
