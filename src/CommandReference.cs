using System;
using Enterprise.Common;
using System.Windows;
using System.Windows.Input;

namespace Enterprise.Ui.Mmc.Common
{
    /// <summary>
    /// This implements ICommand to provide a weak referenced connection to a command.
    /// This connection will survive XAML serialization.
    /// </summary>
    public sealed class CommandReference : Freezable, ICommand
    {
        /// <summary>
        /// The actual weak reference handler.
        /// </summary>
        private readonly EventHandler _canExecuteChangedHandler;

        /// <summary>
        /// Contains the actual reference to the command.
        /// Note: That we cannot use Binding here, because Binding is a Freezable.
        /// However it is an DependencyObject, and this implies that it cannot have properties that are DependentyObjects.
        /// http://msdn.microsoft.com/en-us/library/system.windows.data.binding_members.aspx
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register
        (
            "Command",
            typeof(ICommand),
            typeof(CommandReference),
            new PropertyMetadata(OnCommandChanged)
        );

        /// <summary>
        /// Command Reference constructor.
        /// </summary>
        public CommandReference()
        {
            // The handler is kept in a field so the same delegate instance that was added to a
            // command can later be removed from it. It re-raises the event with this reference as
            // sender. The event starts with a no-op handler, so it can be invoked without a null
            // check.
            _canExecuteChangedHandler = (_, args) => CanExecuteChanged(this, args);
        }

        /// <summary>
        /// The actual Command.
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
                
        /// <summary>
        /// ICommand.CanExecuteChanged implementation.
        /// </summary>
        public event EventHandler CanExecuteChanged = Actions.DoNothing<object, EventArgs>;

        /// <summary>
        /// ICommand.CanExecute implementation.
        /// </summary>
        /// <param name="parameter">Parameter to be passed.</param>
        /// <returns>Whether the command can be executed or not.</returns>
        public bool CanExecute([NullIsOk] object parameter)
        {
            // With no bound command this returns false, so controls bound to the reference report
            // it as unavailable.
            return Command != null && Command.CanExecute(parameter);
        }

        /// <summary>
        /// ICommand.Execute implementation.
        /// </summary>
        /// <param name="parameter">Parameter to be passed.</param>
        public void Execute([NullIsOk] object parameter)
        {
            Command.Execute(parameter);
        }

        /// <summary>
        /// Propper override for Freezable.
        /// </summary>
        /// <returns>A new instance of the CommandReference.</returns>
        protected override Freezable CreateInstanceCore()
        {
            // Freezable cloning and freezing create copies through this method. Each copy runs the
            // constructor and so gets its own forwarding handler.
            return new CommandReference();
        }


        /// <summary>
        /// Called whenever the command changes, to supply the event handler.
        /// </summary>
        /// <param name="dependencyObject">The command reference.</param>
        /// <param name="propertyChangedEventArgs">The command argument parameter.</param>
        private static void OnCommandChanged(
            DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs propertyChangedEventArgs)
        {
            var commandReference = (CommandReference)dependencyObject;
            var oldCommand = propertyChangedEventArgs.OldValue as ICommand;
            var newCommand = propertyChangedEventArgs.NewValue as ICommand;
            // The old command must be released before the new one is hooked. Otherwise a replaced
            // command would keep raising availability changes through this reference.
            if (oldCommand != null)
            {
                oldCommand.CanExecuteChanged -= commandReference._canExecuteChangedHandler;
            }

            if (newCommand != null)
            {
                // This must be the same stored delegate, because a new lambda would never match
                // when it is removed later.
                newCommand.CanExecuteChanged += commandReference._canExecuteChangedHandler;
            }
        }
    }
}
