namespace Enterprise.Ui.Mmc.Common.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using Enterprise.Ui.Mmc.Common.Helpers;

    /// <summary>
    /// Flat-styled button that opens a drop-down context menu on click.
    /// </summary>
    public class FlatComboButton : Button, IDropDownContextMenuOwner
    {
        /// <summary>
        /// Initializes static members of the 
        /// <see cref="FlatComboButton" /> class.
        /// </summary>
        static FlatComboButton()
        {
            // The default style is keyed to FlatComboButton, so it needs its own style entry and
            // does not inherit the style of FlatButton.
            DropDownHelper<FlatComboButton>.OverrideDefaultStyleMetadata(DefaultStyleKeyProperty);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlatComboButton"/> class.
        /// </summary>
        public FlatComboButton()
        {
            var dropDownHelper = new DropDownHelper<FlatComboButton>(this);
            // The helper is captured only by this handler, and each click reopens the menu that
            // DropDown holds at that moment. A null DropDown makes the click do nothing.
            Click += (sender, e) => dropDownHelper.ShowDropDown(DropDown);
        }

        /// <summary>
        /// Gets or sets the dropdown context menu.
        /// </summary>
        public ContextMenu DropDown
        {
            get
            {
                return (ContextMenu)GetValue(DropDownHelper<FlatComboButton>.DropDownProperty);
            }

            set
            {
                SetValue(DropDownHelper<FlatComboButton>.DropDownProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether dropdown is open.
        /// </summary>
        public bool IsDropDownOpen
        {
            get
            {
                return (bool)GetValue(DropDownHelper<FlatComboButton>.IsDropDownOpenProperty);
            }

            set
            {
                // This setter goes through the read-only key; to outside bindings the property
                // stays read-only, and the helper's Opened and Closed handlers set it.
                SetValue(DropDownHelper<FlatComboButton>.IsDropDownOpenPropertyKey, value);
            }
        }
    }
}
