// Stand-in for StrangeIoC: the context base; the first one made becomes firstContext, and each does its whole start in the constructor.
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.framework.api;

namespace strange.extensions.context.impl
{
	public class Context : IContext, IBinder
	{
		/// <summary>The first context made; every later one attaches to it.</summary>
		public static IContext firstContext;

		private readonly List<IContext> _children = new List<IContext>();

		/// <summary>
		/// Attaches to firstContext (or becomes it), then runs addCoreComponents, instantiateCoreComponents,
		/// mapBindings, postBindings and Launch.
		/// </summary>
		public Context(object view)
		{
			if (firstContext == null)
			{
				firstContext = this;
			}
			else
			{
				firstContext.AddContext(this);
			}
			contextView = view;
			addCoreComponents();
			instantiateCoreComponents();
			mapBindings();
			postBindings();
			Launch();
		}

		public object contextView { get; set; }

		protected virtual void addCoreComponents()
		{
		}

		protected virtual void instantiateCoreComponents()
		{
		}

		protected virtual void mapBindings()
		{
		}

		protected virtual void postBindings()
		{
		}

		public virtual void Launch()
		{
		}

		public virtual IContext AddContext(IContext context)
		{
			_children.Add(context);
			return this;
		}

		/// <summary>Detaches a child; removing firstContext itself clears it, so the next context made starts afresh.</summary>
		public virtual IContext RemoveContext(IContext context)
		{
			if (context == firstContext)
			{
				firstContext = null;
			}
			_children.Remove(context);
			return this;
		}
	}
}
