/*
 * App view for a run with no scene UI. It builds the headless app context, has no editor views,
 * and returns a new empty background view on each read.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public class HeadlessAppView : HeadlessContextView, IAppView
    {
        public void OnAppStarted()
        {
        }

        public IMediatableView[] editorViews
        {
            get { return null; }
        }

        public IMediatableView backgroundView
        {
            get { return new HeadlessMediatableView(); }
        }

        protected override IHeadlessFuturamaContext CreateContext()
        {
            return new HeadlessAppContext(this);
        }

        public void AddGame(string resourceName)
        {
        }
    }
}
