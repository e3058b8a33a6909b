/*
 * Converts each entity carrying both Charging and Charge into one unit of companion charge, then
 * strips both components so the same entity does not charge again.
 */
using Entitas;
using UnityEngine;
using VoBSystems.AudioService.Api;


namespace Alsanor.Futurama
{
    public class ChargingCompanionSystem : FuturamaSystem
    {
        public ChargingCompanionSystem() { }

        [Inject]
        public IRoundStats roundStats { get; set;}

        [Inject]
        public ICompanion companion { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }

        protected override int[] GetTypeIds()
        {
            return new int[] { CId.Charging, CId.Charge };
        }

        protected override void Process(Entity item)
        {
            // The charge is a fixed 1 per entity and does not depend on any value stored in
            // Charge.
            companion.Charge(1);
            item.RemoveComponent(CId.Charge);
            item.RemoveComponent(CId.Charging);
        }
    }
}
