namespace Alsanor.Futurama
{
    /// <summary>
    /// Per-session counter that the rate-us pop-up logic reads.
    /// </summary>
    public interface IRateUsStatistics
    {
        /// <summary>
        /// Gets or sets the amount of rounds played in the current session
        /// </summary>
        int roundsInCurrentSession { get; set; }
    }
}
