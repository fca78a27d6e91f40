namespace Enterprise.Common.Threading
{
    using System.Threading;

    /// <summary>
    /// Tells about the calling thread's synchronization context.
    /// </summary>
    public static class CurrentSynchronizationContext
    {
        /// <summary>
        /// Gets a value indicating whether the calling thread has a synchronization context, as
        /// the UI thread does.
        /// </summary>
        public static bool InsideSynchronizationContext
        {
            get { return SynchronizationContext.Current != null; }
        }
    }
}
