namespace Alsanor.Futurama
{
	/// <summary>
	/// Base of the game's contexts. Besides what SolvovioContext binds, it binds itself as
	/// FuturamaContext, so a command can remove its own context.
	/// </summary>
	public abstract class FuturamaContext : SolvovioContext, IFuturamaContext
	{
		public FuturamaContext(IContextView view)
			: base(view)
		{
		}

		protected override void addCoreComponents()
		{
			base.addCoreComponents();
			injectionBinder.Bind<FuturamaContext>().ToValue(this);
		}
	}
}
