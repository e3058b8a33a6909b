/*
 * Log types, each a distinct bit from 1 to 16, so they can be combined.
 */
using UnityEngine;
using VoxelBusters.DesignPatterns;

namespace VoxelBusters.DebugPRO.Internal
{
  public enum eConsoleLogType
  {
    ERROR		= 1 << 0,
    ASSERT		= 1 << 1,
    WARNING		= 1 << 2,
    INFO		= 1 << 3,
    EXCEPTION	= 1 << 4,
  }
}
