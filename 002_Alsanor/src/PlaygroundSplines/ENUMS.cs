/*
 * Bezier control point modes, and whether a spline uses vectors or transforms.
 */
namespace PlaygroundSplines
{
  public enum BezierControlPointMode
  {
    Aligned,
    Mirrored,
    Free
  }

  public enum SplineMode
  {
    Vector3,
    Transform
  }
}
