namespace Enterprise.Common.Time
{
    /// <summary>
    /// Runs the jobs of a schedule.
    /// </summary>
    public interface IScheduleDrivenJobsSupervisor
    {
        /// <summary>
        /// Runs every job that is due by now.
        /// </summary>
        void DoEverythingThatIsDueByNow();
    }
}
