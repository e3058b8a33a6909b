/*
 * Marks an object that may be spreading and counts moves made without a spread.
 */
namespace Alsanor.Futurama
{
public interface IViralSpread
    {
        bool isSpreading {
            get;
            set;
        }

        int movesWithoutSpread {
            get;
            set;
        }
    }
}
