/*
 * Maps level names to their tutorial and pre-game tutorial, both built from the same JSON content
 * entry. Update adds or overwrites entries by levelName without removing earlier ones. When a
 * level has no entry, the getters return a shared empty Tutorial or PregameTutorial, so they never
 * return null.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class TutorialList : IUpdateable, ITutorialList
	{
		public const string CONTENT = "content";
		public const string LEVEL_NAME = "levelName";

		private ITutorial _noTutorial;
		private PregameTutorial _noPregameTutorial;

		private readonly IDictionary<string, ITutorial> _tutorials = new Dictionary<string, ITutorial>();
		private readonly IDictionary<string, PregameTutorial> _pregameTutorials = new Dictionary<string, PregameTutorial>();

		public TutorialList()
		{
			_noTutorial = new Tutorial();
			_noPregameTutorial = new PregameTutorial();
		}

		public void Update(JSONNode data) 
		{
			var tutorialContents = data.GetDictionary (CONTENT).ToList ("{0}");
			foreach (JSONNode tutorialContent in tutorialContents)
			{
				var levelName = tutorialContent.GetString(LEVEL_NAME);

				ITutorial tutorial = new Tutorial();
				tutorial.Update(tutorialContent);
				// Assigning through the indexer lets a later entry with the same levelName replace
				// an earlier one instead of throwing.
				_tutorials[levelName] = tutorial;

				PregameTutorial pregameTutorial = new PregameTutorial();
				pregameTutorial.Update(tutorialContent);
				_pregameTutorials[levelName] = pregameTutorial;
			}
		}

		public ITutorial GetTutorial(string levelName)
		{
			ITutorial tutorial = null;
			_tutorials.TryGetValue(levelName, out tutorial);
			// The placeholder has no steps, so its isActive is false, and the same instance is
			// returned for every level without a tutorial.
			return tutorial != null ? tutorial : _noTutorial;
		}

		public PregameTutorial GetPregameTutorial(string levelName)
		{
			PregameTutorial pregameTutorial = null;
			_pregameTutorials.TryGetValue(levelName, out pregameTutorial);
			return pregameTutorial != null ? pregameTutorial : _noPregameTutorial;
		}

		public bool HasTutorial(string levelName)
		{
			return _tutorials.ContainsKey(levelName);
		}

		public bool HasPregameTutorial(string levelName)
		{
			return _pregameTutorials.ContainsKey(levelName);
		}
	}
}
