/*
 * Draws a border one unit wide on each side selected by combining two flag sets: the panel's own
 * BorderVisibility and DockingBorderVisibility. Both are dependency properties that share one
 * change callback, so changing either one recomputes BorderThickness.
 */
namespace Enterprise.Ui.Mmc.Common.View
{
    using System.Windows;
    using System.Windows.Controls;

    using Enterprise.Common.Helpers.FlaggedEnum;

    /// <summary> 
    /// A container for panels.
    /// A PanelContainer wraps other content. This wrapper visualizes panel docking and highlights when being dragged.
    /// </summary>
    public sealed class PanelContentControl : ContentControl
    {
        /// <summary>
        /// Defaults to BorderVisibility.All, while the docking property defaults to
        /// BorderVisibility.None.
        /// </summary>
        public static readonly DependencyProperty BorderVisibilityProperty;

        public static readonly DependencyProperty DockingBorderVisibilityProperty;

        static PanelContentControl()
        {
            var ownerType = typeof(PanelContentControl);

            BorderVisibilityProperty =
                DependencyProperty.Register(
                    "BorderVisibility", typeof(BorderVisibility), ownerType,
                    new PropertyMetadata(BorderVisibility.All, OnPropertyChanged));

            DockingBorderVisibilityProperty =
                DependencyProperty.Register(
                    "DockingBorderVisibility", typeof(BorderVisibility), ownerType,
                    new PropertyMetadata(BorderVisibility.None, OnPropertyChanged));
        }

        /// <summary>
        /// Default values do not fire the change callback, so the constructor computes the initial
        /// thickness itself.
        /// </summary>
        public PanelContentControl()
        {
            this.Refresh();
        }

        /// <summary>
        /// The getter is private, so outside code can only set this property.
        /// </summary>
        public BorderVisibility BorderVisibility
        {
            private get
            {
                return (BorderVisibility)GetValue(BorderVisibilityProperty);
            }
            set
            {
                this.SetValue(BorderVisibilityProperty, value);
            }
        }

        public BorderVisibility DockingBorderVisibility
        {
            private get
            {
                return (BorderVisibility)GetValue(DockingBorderVisibilityProperty);
            }
            set
            {
                SetValue(DockingBorderVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Shared by both properties; the event args are not needed because Refresh rereads both
        /// values.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs unused)
        {
            ((PanelContentControl)dependencyObject).Refresh();
        }

        /// <summary>
        /// Combines the sides of both properties; each side that is set gets thickness 1 and the
        /// rest get 0. For example, BorderVisibility Left|Top with DockingBorderVisibility Right
        /// gives Thickness(1, 1, 1, 0) in left, top, right, bottom order.
        /// </summary>
        private void Refresh()
        {
            var visibility = this.BorderVisibility | this.DockingBorderVisibility;

            this.BorderThickness = new Thickness(
                    visibility.IsFlagSet(BorderVisibility.Left) ? 1 : 0,
                    visibility.IsFlagSet(BorderVisibility.Top) ? 1 : 0,
                    visibility.IsFlagSet(BorderVisibility.Right) ? 1 : 0,
                    visibility.IsFlagSet(BorderVisibility.Bottom) ? 1 : 0);
        }
    }
}
