namespace Enterprise.Ui.Mmc.Common.Tests
{
    using System;
    using System.Threading;
    using Enterprise.Common.Threading;
    using Enterprise.Common.Time;
    using Enterprise.Ui.Mmc.Common.Time;
    using Xunit;

    public sealed class MessageQueueAwareScheduleDrivenJobsSupervisorDecoratorTests
    {
        [Fact]
        public void InsideSynchronizationContextRunsTheJobsThenRefusesToWait()
        {
            var supervisor = new CountingSupervisor();
            var decorator = new MessageQueueAwareScheduleDrivenJobsSupervisorDecorator(supervisor, new RefusingUiJobExecuter());
            var previousContext = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            try
            {
                Assert.Throws<InvalidOperationException>(() => decorator.DoEverythingThatIsDueByNow());
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previousContext);
            }

            Assert.Equal(1, supervisor.Calls);
        }

        private sealed class CountingSupervisor : IScheduleDrivenJobsSupervisor
        {
            public int Calls { get; private set; }

            public void DoEverythingThatIsDueByNow()
            {
                Calls++;
            }
        }

        private sealed class RefusingUiJobExecuter : IUiJobExecuter
        {
            public void Await(Action job)
            {
                throw new NotSupportedException("The UI thread must not be awaited from inside it.");
            }
        }
    }
}
