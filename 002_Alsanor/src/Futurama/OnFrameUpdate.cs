/*
 * Per-frame command. It first advances the time ticker by the injected delta and then dispatches
 * the lives check, so handlers of that check run after this frame's time has been added.
 */
using strange.extensions.command.api;
using strange.extensions.command.impl;
using Futurama.Scripts.Logic.Signals;

namespace Alsanor.Futurama
{
    public class OnFrameUpdate : Command
    {
        [Inject]
        public float deltaTime { get; set;}

        [Inject]
        public ITimeTicker timeTicker { get; set; }

        [Inject]
        public CheckToAddLivesSignal checkToAddLives {get;set;}

        [Inject]
        public ISettings settings { get; set; }
        
        public override void Execute()
        {
            timeTicker.Update(deltaTime);
            checkToAddLives.Dispatch();
        }
    }
}
