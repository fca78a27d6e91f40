/*
 * Adds a generic GetValue that reads a dependency property and casts the boxed result to T.
 */
using System.Windows;

namespace Enterprise.Ui.Mmc.Common
{
    public static class DependencyObjectExtensions
    {
        public static T GetValue<T>(this DependencyObject dependencyObject, DependencyProperty dependencyProperty)
        {
            return (T)dependencyObject.GetValue(dependencyProperty);
        }
    }
}
