/*
 * Wraps a schedule-driven jobs supervisor so that a call returns only after the UI thread's
 * message queue has drained. The decorated supervisor runs its due jobs first, then the queue
 * check is sent to the UI thread through IUiJobExecuter repeatedly, yielding between tries.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using Enterprise.Common;
using Enterprise.Common.Threading;
using Enterprise.Common.Time;

namespace Enterprise.Ui.Mmc.Common.Time
{
    public sealed class MessageQueueAwareScheduleDrivenJobsSupervisorDecorator
        : IScheduleDrivenJobsSupervisor
    {
        private readonly IScheduleDrivenJobsSupervisor _decoratedSupervisor;
        private readonly IUiJobExecuter _uiJobExecuter;

        public MessageQueueAwareScheduleDrivenJobsSupervisorDecorator(
            IScheduleDrivenJobsSupervisor decoratedSupervisor, IUiJobExecuter uiJobExecuter)
        {
            _decoratedSupervisor = decoratedSupervisor;
            _uiJobExecuter = uiJobExecuter;
        }

        public void DoEverythingThatIsDueByNow()
        {
            _decoratedSupervisor.DoEverythingThatIsDueByNow();
            WaitForMessageQueueIsEmpty();
        }

        private void WaitForMessageQueueIsEmpty()
        {
            // The check must run on the UI thread through _uiJobExecuter, so waiting from that
            // context is refused.
            Guard.CheckFalse(CurrentSynchronizationContext.InsideSynchronizationContext, "Waiting for message queue inside UI thread is prohibited");
            bool isMessageQueueEmpty = false;
            while (true)
            {
                // The flag is read right after Await returns, so the loop relies on the lambda
                // having run by then.
                _uiJobExecuter.Await(() => isMessageQueueEmpty = IsMessageQueueEmpty());
                if (isMessageQueueEmpty)
                {
                    break;
                }
                Thread.Sleep(0);
            }
        }

        private static bool IsMessageQueueEmpty()
        {
            NativeMessage nativeMessage;
            // With no window handle, zero filters and zero remove flag, PeekMessage inspects any
            // message of the calling thread without removing it and returns zero when none is
            // pending.
            return PeekMessage(out nativeMessage, IntPtr.Zero, 0, 0, 0) == 0;
        }

        [DllImport("user32.dll")]
        static extern int PeekMessage(out NativeMessage lpMsg, IntPtr hWnd, uint wMsgFilterMin, uint wMsgFilterMax, uint wRemoveMsg);
        
        private struct NativeMessage
        {
            public IntPtr WindowHandle;  
            public uint MessageIdentifier;  
            public IntPtr WParameters;   
            public IntPtr LParameters;  
            public uint MessagePostedTime;  
            public Point CursorPosition;  
        }
    }
}
