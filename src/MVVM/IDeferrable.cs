namespace GaldeDex.MVVM
{
    /// <summary>
    /// Defers work between paired calls; each BeginDefer should be matched by one EndDefer.
    /// </summary>
    public interface IDeferrable
    {
        void BeginDefer();

        void EndDefer();

        /// <summary>
        /// BeginDefer now and EndDefer when the returned scope is disposed.
        /// </summary>
        System.IDisposable Defer();
    }
}
