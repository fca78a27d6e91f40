/*
 * Connects the hour and minute text boxes in the TimePicker template to the shared NumericUpDown
 * correction logic. Here each text box's templated parent is a ContentPresenter whose Content is
 * the NumericUpDown, so lookups go through that presenter instead of using TemplatedParent
 * directly.
 */
using System.Windows;
using System.Windows.Input;
using Enterprise.Common;
using Enterprise.Ui.Mmc.Common.View;

namespace Enterprise.Ui.Mmc.Common.Themes
{
    public sealed partial class TimePicker
    {
        private void NumericUpDownTextBoxLostFocus(object sender, RoutedEventArgs unused)
        {
            NumericUpDown.ProcessUpDownTextBoxLostFocus(sender, GetNumericUpDownTemplatedParent);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var textBox = Guard.GetNotNull(sender as System.Windows.Controls.TextBox, "sender should be castable to ContentControl");
            // Также ловим ввод при помощи хоткеев (к примеру Ctrl+V и Ctrl+X)
            textBox.AddHandler(UIElement.TextInputEvent, new TextCompositionEventHandler(CheckInputNumberIsInValidRange), true);
        }

        private static void CheckInputNumberIsInValidRange(object sender, TextCompositionEventArgs eventArgs)
        {
            var element = Guard.GetNotNull(sender as FrameworkElement, "sender should be castable to FrameworkElement");
            var numericUpDown = GetNumericUpDownTemplatedParent(element);
            if (numericUpDown != null)
            {
                NumericUpDown.CorrectValueInNumericUpDownTextBox(eventArgs, numericUpDown);
            }
        }

        private static View.NumericUpDown GetNumericUpDownTemplatedParent(FrameworkElement element)
        {
            // Any other templated parent, or content that is not a NumericUpDown, yields null and
            // the callers skip the element.
            var contentPresenter = element.TemplatedParent as System.Windows.Controls.ContentPresenter;
            return contentPresenter?.Content as View.NumericUpDown;
        }
    }
}
