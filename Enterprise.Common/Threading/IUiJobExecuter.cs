namespace Enterprise.Common.Threading
{
    using System;

    /// <summary>
    /// Runs jobs on the UI thread.
    /// </summary>
    public interface IUiJobExecuter
    {
        /// <summary>
        /// Runs the job on the UI thread and returns when it has run.
        /// </summary>
        void Await(Action job);
    }
}
