using System.IO;
using Alsanor.Futurama;
using strange.extensions.context.impl;
using strange.extensions.injector.api;

namespace Alsanor.Tests
{
	/// <summary>
	/// Sets the working directory the headless config service reads from (as the README's start does
	/// from stubs/Player) and clears the first context, so each test builds its contexts anew.
	/// </summary>
	internal static class HeadlessStart
	{
		public static void Prepare()
		{
			var root = System.AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "Alsanor.csproj")))
			{
				root = Path.GetDirectoryName(root);
			}
			Directory.SetCurrentDirectory(Path.Combine(root, "stubs", "Player"));
			Context.firstContext = null;
		}
	}

	/// <summary>The headless app context as the Player starts it, with configs/ read as RefreshFromConfig does.</summary>
	internal static class HeadlessApp
	{
		public static IInjectionBinder Start(int level)
		{
			HeadlessStart.Prepare();
			var view = new HeadlessAppView();
			view.Awake();
			var app = ((CrossContext)view.context).injectionBinder;
			var levels = app.GetInstance<ILevelDataProvider>();
			levels.SetCurrentWorld(0);
			levels.SetCurrentLevel(level);
			return app;
		}
	}
}
