/*
 * Pairs board items that share a connection id and records each pair in the connections store in
 * both directions. Items are grouped per layer, so equal ids on different layers never pair.
 */
using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class InitConnections : Command
	{
		[Inject]
		public IBoard board { get; set; }
		[Inject]
		public IConnections connections { get; set; }

		public override void Execute()
		{
			foreach(var layerId in EnumUtils.GetValues<LayerId>()) {
				var itemsByConnectionId = new Dictionary<string, List<int>>(); // Key - connection id, Value - indices
				foreach(var index in board.allIndices) {
					var entity = board.GetItemAt(layerId, index);
					if (entity.HasComponent(CId.Connection)) {
						var connectionId = entity.GetComponent<Connection>(CId.Connection).id;
						List<int> indices;
						if (!itemsByConnectionId.TryGetValue(connectionId, out indices)) {
							indices = new List<int>();
							itemsByConnectionId[connectionId] = indices;
						}
						indices.Add(index);
					}
				}
				foreach(var indices in itemsByConnectionId.Values) {
					// Only an id held by exactly two cells forms a connection; an id seen once, or
					// three or more times, on a layer is ignored.
					if (indices.Count == 2) {
						connections.AddConnection(layerId, indices[0], indices[1]);
						connections.AddConnection(layerId, indices[1], indices[0]);
					}
				}
			}
		}
	}
}
