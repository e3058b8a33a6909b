namespace Spine
{
  ///<summary>Interface for timelines.</summary>
  public interface Timeline
  {
    /// <summary>Sets the value(s) for the specified time.</summary>
    /// <param name="events">May be null to not collect fired events.</param>
    void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha);
  }
}
