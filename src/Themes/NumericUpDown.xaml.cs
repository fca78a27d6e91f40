/*
 * Shared text-box handling for a NumericUpDown template, also reused by TimePicker's template
 * code. Typed text is parsed as an integer and passed to the owning NumericUpDown through
 * SetValueCoerced, either on Back/Delete or on lost focus. A separate lost-focus path calls
 * EnforceValue and re-reads the Text binding from its source. A caller-supplied function locates
 * the owning control, so templates that nest the text box differently can share these steps.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Enterprise.Common;
using Enterprise.Ui.Mmc.Common.View;

namespace Enterprise.Ui.Mmc.Common.Themes
{
    public sealed partial class NumericUpDown
    {
        /// <summary>
        /// The retriever decides how the control is found from the text box; a null result means no
        /// NumericUpDown hosts it and nothing is done.
        /// </summary>
        public static void ProcessUpDownTextBoxLostFocus(object sender, Func<FrameworkElement, View.NumericUpDown> numericUpDownControlTemplatedParentRetriever)
        {
            var upDownTextBox = Guard.GetNotNull(sender as FrameworkElement, "sender should be castable to FrameworkElement");
            var numericUpDown = numericUpDownControlTemplatedParentRetriever(upDownTextBox);
            if (numericUpDown == null)
            {
                return;
            }
            numericUpDown.EnforceValue();
            var bindingExpression = upDownTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression == null)
            {
                return;
            }
            // UpdateTarget pulls the bound value back into Text after EnforceValue, replacing
            // whatever text was left behind; a Text without a binding stays as typed.
            bindingExpression.UpdateTarget();
        }

        public static void CorrectValueInNumericUpDownTextBox(RoutedEventArgs eventArgs, View.NumericUpDown numericUpDown)
        {
            var textBox = Guard.GetNotNull(eventArgs.OriginalSource as TextBox, "OriginalSource should be castable to Textbox");
            ProcessTextboxValueCorrection(numericUpDown, textBox);
        }

        private static View.NumericUpDown GetNumericUpDown(object sender)
        {
            var element = Guard.GetNotNull(sender as FrameworkElement, "sender should be castable to FrameworkElement");
            // A null TemplatedParent returns null for the caller to skip; a parent of any other
            // type makes the cast throw.
            return (View.NumericUpDown)element.TemplatedParent;
        }

        private void NumericUpDownTextBoxLostFocus(object sender, RoutedEventArgs unused)
        {
            ProcessUpDownTextBoxLostFocus(sender, element => (View.NumericUpDown)element.TemplatedParent);
        }

        private void OnNumericUpDownLoaded(object sender, RoutedEventArgs eventArgs)
        {
            var textBox = Guard.GetNotNull(sender as TextBox, "sender should be castable to TextBox");
            // Также ловим ввод при помощи хоткеев (к примеру Ctrl+V и Ctrl+X)
            textBox.AddHandler(UIElement.LostFocusEvent, new RoutedEventHandler(CheckInputNumberIsInValidRange), true);
        }

        private static void CheckInputNumberIsInValidRange(object sender, RoutedEventArgs eventArgs)
        {
            var numericUpDown = GetNumericUpDown(sender);
            if (numericUpDown == null)
            {
                return;
            }
            CorrectValueInNumericUpDownTextBox(eventArgs, numericUpDown);   
        }

        private void ProcessSymbolsDeletion(object sender, KeyEventArgs e)
        {
            var numericUpDown = GetNumericUpDown(sender);
            if (numericUpDown == null || (e.Key != Key.Back && e.Key != Key.Delete))
            {
                return;
            }
            ProcessTextboxValueCorrection(numericUpDown, (TextBox)sender);
        }

        private static void ProcessTextboxValueCorrection(View.NumericUpDown numericUpDown, TextBox textBox)
        {
            int intValue;
            // Non-integer text such as an empty box or "1a" leaves the value unchanged; "-5" or "
            // 42 " parse and are passed on for coercion.
            if (!int.TryParse(textBox.Text, out intValue))
            {
                return;
            }
            numericUpDown.SetValueCoerced(intValue);
        }
    }
}
