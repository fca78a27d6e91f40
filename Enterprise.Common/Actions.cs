namespace Enterprise.Common
{
    /// <summary>
    /// Ready-made actions.
    /// </summary>
    public static class Actions
    {
        /// <summary>
        /// Does nothing; an event can start with it, so it can be raised without a null check.
        /// </summary>
        public static void DoNothing<T1, T2>(T1 first, T2 second)
        {
        }
    }
}
