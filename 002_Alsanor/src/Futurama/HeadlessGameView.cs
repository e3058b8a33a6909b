namespace Alsanor.Futurama
{
    public class HeadlessGameView : HeadlessContextView, IGameContainerView
    {
        protected override IHeadlessFuturamaContext CreateContext()
        {
            return new HeadlessGameContext(this);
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
