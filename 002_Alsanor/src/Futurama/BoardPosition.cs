/*
 * Component placing an entity at an index on one board layer; ToString prints both, labelled
 * GridPosition.
 */
using Alsanor.Futurama.Model;

namespace Alsanor.Futurama {
    public class BoardPosition : FuturamaComponent
	{
		public BoardPosition() {}

		public LayerId layerId { get; set; }
		public int index { get; set; }

		public override string ToString ()
		{
			return string.Format ("[GridPosition: layerId={0}, index={1}]", layerId, index);
		}

	}
}
