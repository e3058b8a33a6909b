using Entitas;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Holds information about viral spreading
    /// </summary>
    public class ViralSpread : IViralSpread
    {
        public ViralSpread()
        {
        }

        public bool isSpreading { get; set; }
        public int movesWithoutSpread { get; set; }
    }
}
