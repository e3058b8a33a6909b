/*
 * Base for headless context views. Awake asks the subclass for its context and keeps it, so
 * context and GetContext are null until Awake runs. Each call returns one new UI root view, and
 * frame-rate requests are ignored.
 */
namespace Alsanor.Futurama
{
    public abstract class HeadlessContextView : HeadlessMediatableView, IContextView, IHeadlessContextView
    {
        protected IHeadlessFuturamaContext _context;

        protected abstract IHeadlessFuturamaContext CreateContext();

        public IFuturamaContext GetContext()
        {
            return _context;
        }

        public IHeadlessFuturamaContext context
        {
            get { return _context; }
        }

        public virtual void Awake()
        {
            _context = CreateContext();
        }

        public IUIRootView[] GetUIRootViews()
        {
            return new IUIRootView[] { new HeadlessUIRootView() };
        }

        public void SetTargetFrameRate(int targetFrameRate)
        {
        }
    }
}
