namespace Promises
{
  /// <summary>
  /// Represents the internal state of a promise.
  /// </summary>
  public enum PromiseState : byte
  {
    /// <summary>
    /// The promise value hasn't been resolved yet.
    /// </summary>
    Unfulfilled = 0,

    /// <summary>
    /// The promise has failed and subsequent callbacks will be executed with a rejection reason.
    /// </summary>
    Failed,

    /// <summary>
    /// The promise has the value of type <see cref="T"/> and will execute callbacks with it.
    /// </summary>
    Fulfilled
  }
}
