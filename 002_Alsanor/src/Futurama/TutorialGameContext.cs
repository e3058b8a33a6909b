namespace Alsanor.Futurama
{
	/// <summary>
	/// The game context of a tutorial round: the same start as GameContext, under a
	/// TutorialGameContextView.
	/// </summary>
	public class TutorialGameContext : GameContext
	{
		public TutorialGameContext(IContextView view) : base(view)
		{
		}
	}
}
