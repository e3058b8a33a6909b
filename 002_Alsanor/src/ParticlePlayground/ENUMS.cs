/*
 * Option enums for the particle system: value sources, manipulator shapes, types and properties,
 * sorting orders, transitions, turbulence noise, spline targeting and math manipulators.
 */
using System;

namespace ParticlePlayground
{
  public enum VALUEMETHOD
  {
    Constant,
    RandomBetweenTwoValues,
  }

  public enum MANIPULATORSHAPEC
  {
    Sphere,
    Box,
  }

  /// <summary>
  /// None is zero, so an unset field of this type reads as None.
  /// </summary>
  public enum MANIPULATORTYPEC
  {
    None,
    Attractor,
    AttractorGravitational,
    Repellent,
    Property,
    Combined,
    Vortex
  }

  public enum MANIPULATORPROPERTYTYPEC
  {
    None,
    Color,
    Velocity,
    AdditiveVelocity,
    Size,
    Target,
    Death,
    Attractor,
    Gravitational,
    Repellent,
    LifetimeColor,
    Vortex,
    MeshTarget,
    SkinnedMeshTarget,
    Turbulence,
    StateTarget,
    SplineTarget,
    Math
  }

  public enum PIXELMODEC
  {
    Bilinear,
    Pixel32,
  }

  public enum OVERFLOWMODEC
  {
    SourceTransform,
    World,
    SourcePoint,
  }

  public enum VELOCITYBENDINGTYPEC
  {
    SourcePosition,
    ParticleDeltaPosition,
  }

  public enum SOURCEC
  {
    State,
    Transform,
    WorldObject,
    SkinnedWorldObject,
    Script,
    Paint,
    Projection,
    Spline,
  }

  public enum SORTINGC
  {
    Scrambled,
    ScrambledLinear,
    Burst,
    Linear,
    Reversed,
    NearestNeighbor,
    NearestNeighborReversed,
    Custom,
  }

  /// <summary>
  /// Same names as MASKSORTINGC but in another order (Scrambled is 0 here and 2 there), so
  /// converting between the two must go by name, not by integer cast.
  /// </summary>
  public enum TARGETSORTINGC
  {
    Scrambled,
    Linear,
    Reversed,
  }

  public enum TRANSITIONTYPEC
  {
    Linear,
    EaseIn,
    EaseOut,
  }

  /// <summary>
  /// None is zero, so turbulence defaults to off unless Simplex or Perlin is chosen.
  /// </summary>
  public enum TURBULENCETYPE
  {
    None,
    Simplex,
    Perlin,
  }

  public enum SPLINETARGETMETHOD
  {
    SplineTime,
    ParticleTime,
  }

  public enum MATHMANIPULATORTYPE
  {
    Sin,
    Cos,
    Lerp,
    Add,
    Subtract
  }

  public enum MATHMANIPULATORPROPERTY
  {
    Size,
    Rotation,
    Velocity,
    Position
  }

  /// <summary>
  /// None is zero, so clamping is off by default.
  /// </summary>
  public enum MATHMANIPULATORCLAMP
  {
    None,
    ClampInValue,
    ClampOutValue
  }
}
