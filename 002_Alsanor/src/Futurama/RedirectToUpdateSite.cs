using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// sends user to platform store, defaults to google's play store
	/// </summary>
	public class RedirectToUpdateSite : Command
	{
		[Inject] public ISettings settings { get; set; }

		/// <summary>
		/// Opens play store url.
		/// </summary>
		public override void Execute()
		{
			// An empty URL skips opening the store entirely.
			string url = string.Empty;
			url = settings.urlPlayStore;
			if (url != string.Empty)
			{
				UnityEngine.Application.OpenURL(url);
			}
		}
	}
}
