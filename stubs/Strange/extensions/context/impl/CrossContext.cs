// Stand-in for StrangeIoC: a context with an injection binder whose cross-context bindings are shared with every attached context.
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;

namespace strange.extensions.context.impl
{
	public class CrossContext : Context, ICrossContextCapable
	{
		private ICrossContextInjectionBinder _injectionBinder;

		public CrossContext(object view)
			: base(view)
		{
		}

		/// <summary>Made on first use, since AddContext reaches a child before its constructor body runs.</summary>
		public ICrossContextInjectionBinder injectionBinder
		{
			get { return _injectionBinder ?? (_injectionBinder = new CrossContextInjectionBinder()); }
		}

		/// <summary>The first context creates the shared binder; the others got it from AddContext.</summary>
		protected override void addCoreComponents()
		{
			base.addCoreComponents();
			if (injectionBinder.CrossContextBinder == null)
			{
				injectionBinder.CrossContextBinder = new CrossContextInjectionBinder();
			}
		}

		public override IContext AddContext(IContext context)
		{
			var child = context as ICrossContextCapable;
			if (child != null)
			{
				child.injectionBinder.CrossContextBinder = injectionBinder.CrossContextBinder;
			}
			return base.AddContext(context);
		}
	}
}
