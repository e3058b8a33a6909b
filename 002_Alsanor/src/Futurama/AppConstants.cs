/*
 * Compile-time constants shared across the game: startup marker file names, map field and grid
 * sizes, and battle frame-rate targets.
 */
namespace Alsanor.Futurama
{
	public class AppConstants
	{
		public const string SAFE_STARTUP_FILE_NAME = "safe_startup";
		public const string USER_INITIALIZED_FILE_NAME = "user_initialized";

		// map
		public const int FIELD_SIDES = 6;
		public const int DEFAULT_WIDTH = 7;
		public const int DEFAULT_HEIGHT = 11;
		
		/// <summary>
		/// Both axes use the same spacing, so grid positions are evenly spaced horizontally and
		/// vertically.
		/// </summary>
		public const float GRID_SPACING_X = 136f;
		public const float GRID_SPACING_Y = 136f; 

		// active battle   
		public const int 	TARGET_FRAME_RATE_LOW = 30;
		public const int 	TARGET_FRAME_RATE_HIGH = 60;
		public const bool 	IS_LOW_END_DEVICE = true;
	}
}
