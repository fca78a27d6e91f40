/*
 * Registers DropDown and read-only IsDropDownOpen dependency properties on TControl, so each
 * control type using the helper gets its own registrations. Whenever a control's DropDown changes,
 * the change callback moves the Opened/Closed handlers and a static menu-to-control map entry from
 * the old menu to the new one. Those handlers look up the owning control and mirror the menu's
 * open state into IsDropDownOpen, while ShowDropDown positions the menu under its owner and opens
 * it.
 */
namespace Enterprise.Ui.Mmc.Common.Helpers
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using Enterprise.Ui.Mmc.Common.Controls;

    /// <summary>
    /// Drop-down helper.
    /// </summary>
    internal sealed class DropDownHelper<TControl>
        where TControl : ContentControl, IDropDownContextMenuOwner
    {
        /// <summary>
        /// The DropDown property.
        /// </summary>
        public static readonly DependencyProperty DropDownProperty = RegisterDropDownProperty();

        /// <summary>
        /// The IsDropDownOpen property key.
        /// </summary>
        public static readonly DependencyPropertyKey IsDropDownOpenPropertyKey = RegisterIsDropDownOpenProperty();

        /// <summary>
        /// The IsDropDownOpen property.
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty = IsDropDownOpenPropertyKey.DependencyProperty;

        /// <summary>
        /// Shared by every control of type TControl, because the handlers are static and need the
        /// sender menu to find its owner; assigning one menu to a second control while it is still
        /// mapped makes Add throw.
        /// </summary>
        private static readonly IDictionary<ContextMenu, TControl> ContextMenuToOwningControlMap = 
            new Dictionary<ContextMenu, TControl>();

        private readonly UIElement _owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="DropDownHelper{TControl}"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public DropDownHelper(TControl owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Overrides the default style metadata.
        /// </summary>
        /// <param name="defaultStyle">Default style property.</param>
        public static void OverrideDefaultStyleMetadata(DependencyProperty defaultStyle)
        {
            // Callers pass DefaultStyleKeyProperty, so the themed style keyed by the concrete
            // control type is picked up.
            defaultStyle.OverrideMetadata(typeof(TControl), new FrameworkPropertyMetadata(typeof(TControl)));
        }

        /// <summary>
        /// Tries to show drop-down.
        /// </summary>
        public void ShowDropDown(ContextMenu dropDown)
        {
            // A control with no DropDown assigned simply ignores the click.
            if (dropDown == null)
            {
                return;
            }

            // Placement settings are applied before IsOpen so the menu opens right under the owner
            // with no vertical gap.
            dropDown.PlacementTarget = _owner;
            dropDown.VerticalOffset = 0;
            dropDown.Placement = PlacementMode.Bottom;
            dropDown.IsOpen = true;
        }

        private static DependencyProperty RegisterDropDownProperty()
        {
            return DependencyProperty.Register(
                "DropDown",
                typeof(ContextMenu),
                typeof(TControl),
                new UIPropertyMetadata(null, DropDownChanged));
        }

        private static DependencyPropertyKey RegisterIsDropDownOpenProperty()
        {
            // Only code holding the returned key can write the value, which is why
            // FlatComboButton's setter uses the key.
            return DependencyProperty.RegisterReadOnly(
                "IsDropDownOpen",
                typeof(bool),
                typeof(TControl),
                new PropertyMetadata());
        }

        private static void DropDownChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OnDropDownChanged((TControl)d, e);
        }

        private static void OnDropDownChanged(TControl contextMenuOwner, DependencyPropertyChangedEventArgs e)
        {
            var oldContextMenu = e.OldValue as ContextMenu;
            var newContextMenu = e.NewValue as ContextMenu;

            // Unhooking and unmapping the old menu stops it from updating this control's
            // IsDropDownOpen after being replaced.
            if (oldContextMenu != null)
            {
                oldContextMenu.Opened -= OnDropDownOpened;
                oldContextMenu.Closed -= OnDropDownClosed;

                ContextMenuToOwningControlMap.Remove(oldContextMenu);
            }

            if (newContextMenu != null)
            {
                ContextMenuToOwningControlMap.Add(newContextMenu, contextMenuOwner);

                newContextMenu.Opened += OnDropDownOpened;
                newContextMenu.Closed += OnDropDownClosed;
            }
        }

        private static void OnDropDownOpened(object sender, RoutedEventArgs e)
        {
            // The entry exists because it was added in the same step that subscribed this handler.
            var owner = ContextMenuToOwningControlMap[(ContextMenu)sender];
            owner.IsDropDownOpen = true;
        }

        private static void OnDropDownClosed(object sender, RoutedEventArgs e)
        {
            var owner = ContextMenuToOwningControlMap[(ContextMenu)sender];
            owner.IsDropDownOpen = false;
        }
    }
}
