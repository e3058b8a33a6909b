/*
 * Identifier holder contract: a settable global id and a settable array of platform ids.
 */
using System;
using UnityEngine;
using VoxelBusters.NativePlugins.Internal;

namespace VoxelBusters.NativePlugins
{
  public interface IIdentifierContainer
  {
    #region Properties

    string GlobalID
    {
      get; set; 
    }

    PlatformID[] PlatformIDs
    {
      get; set; 
    }

    #endregion
  }
}
