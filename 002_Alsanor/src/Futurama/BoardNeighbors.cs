/*
 * Numbers six directions in clockwise name order from NORTH (0) to NORTH_WEST (5), leaving COUNT
 * at 6. Its methods step between directions with wrapping arithmetic. BEAM and NONE are negative
 * markers outside that range.
 */
namespace Alsanor.Futurama
{
    public class BoardNeighbors
    {
        public static int BEAM = -2;
        public static int NONE = -1;
        public static int COUNT = 0; // Zero
        public static int NORTH = COUNT++;
        public static int NORTH_EAST = COUNT++;
        public static int SOUTH_EAST = COUNT++;
        public static int SOUTH = COUNT++;
        public static int SOUTH_WEST = COUNT++;
        public static int NORTH_WEST = COUNT++;

        public static int OPPOSITE_OF(int dir)
		{
			// Adding 3 turns halfway round: NORTH_EAST, which is 1, gives 4, which is SOUTH_WEST.
			int neighbor = dir+3;
			return neighbor % 6;
        }

        public static int NEXT_CW(int dir)
		{
			return (dir == 5)? 0 : dir + 1;
		}

		public static int NEXT_CCW(int dir)
		{
			return (dir == 0)? 5 : dir-1;
		}
        
    }
}
