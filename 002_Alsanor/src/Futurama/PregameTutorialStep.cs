/*
 * Holds one pre-game tutorial step read from a JSON node: a text key, a tracking id and name, and
 * the boost that the step asks the player to select.
 */
using Alsanor.Utils;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	public class PregameTutorialStep : IUpdateable
	{
		private const string TRACK_ID = "trackId";
		private const string TRACK_NAME = "trackName";
		private const string TEXT = "text";
		private const string BOOST = "boost";

		public string textKey
		{
			get;
			set;
		}

		public bool touchToContinue
		{
			get;
			private set;
		}

		public int trackId
		{
			get;
			set;
		}

		public string trackName
		{
			get;
			set;
		}

		public BoostType boosterToSelect
		{
			get;
			set;
		}

		public PregameTutorialStep()
		{
			// trackId reads -1 until Update assigns it from the node.
			trackId = -1;
		}

		public void Update(JSONNode data)
		{
			textKey = data.GetString(TEXT);
			trackId = data.GetInt(TRACK_ID);
			trackName = data.GetString(TRACK_NAME);

			boosterToSelect = EnumUtils.ParseEnum<BoostType> (data.GetString(BOOST));
	   }
	}
}
