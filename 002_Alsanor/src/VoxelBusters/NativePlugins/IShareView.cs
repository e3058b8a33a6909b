/*
 * View contract that exposes only whether it is ready to be shown.
 */
using UnityEngine;
using VoxelBusters.NativePlugins.Internal;

namespace VoxelBusters.NativePlugins
{
	public interface IShareView { bool IsReadyToShowView { get; } }
}
