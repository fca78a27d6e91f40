namespace Enterprise.Ui.Mmc.Common.Tests
{
    using System;
    using System.Windows.Input;
    using Xunit;

    public sealed class CommandReferenceTests
    {
        [Fact]
        public void CanExecuteAndExecuteReachTheBoundCommand()
        {
            var command = new RecordingCommand();
            var commandReference = new CommandReference { Command = command };

            Assert.True(commandReference.CanExecute("can"));
            Assert.False(commandReference.CanExecute("cannot"));
            commandReference.Execute("run");

            Assert.Equal("run", command.ExecutedParameter);
        }

        [Fact]
        public void WithoutCommandCanExecuteIsFalse()
        {
            Assert.False(new CommandReference().CanExecute(null));
        }

        private sealed class RecordingCommand : ICommand
        {
            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            public object ExecutedParameter { get; private set; }

            public bool CanExecute(object parameter)
            {
                return (string)parameter == "can";
            }

            public void Execute(object parameter)
            {
                ExecutedParameter = parameter;
            }
        }
    }
}
