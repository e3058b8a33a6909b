namespace Alsanor.Futurama
{
    public class HeadlessGameView : HeadlessContextView, IGameContainerView
    {
        protected override IHeadlessFuturamaContext CreateContext()
        {
            return new HeadlessGameContext(this);
        }

        /// <summary>
        /// With no board view, each item gets a view that shows nothing and takes its events at once;
        /// the game, loaded by the context's start, then starts as the objectives banner would start it.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            _context.injectionBinder.GetInstance<AddViewComponentSignal>().AddListener((viewComponent, id) => viewComponent.view = new HeadlessComponentView());
            _context.injectionBinder.GetInstance<StartGameSignal>().Dispatch();
        }

        /// <summary>
        /// Show and Hide throw. Only call them when a test expects that.
        /// </summary>
        public void Show()
        {
            throw new System.NotImplementedException();
        }

        public void Hide()
        {
            throw new System.NotImplementedException();
        }
    }
}
