/*
 * For each entity that has Damage, Hitpoints and PlaySoundAtLayerHit, plays one sound through the
 * audio service. When the pending damage will destroy the entity and a destroy sound is set, that
 * sound plays instead of the layer-hit sound.
 */
using Entitas;

namespace Alsanor.Solvovio
{
    public class PlaySoundAtLayerHitSystem : SolvovioSystem
    {
        [Inject]
        public IAudioService audioService { get; set; }

        [Inject]
        public ITimeTicker timeTicker { get; set; }

        protected override int[] GetTypeIds()
        {
            return new[]{
                CId.Damage,
                CId.Hitpoints,
                CId.PlaySoundAtLayerHit
            };
        }

        protected override void Process(Entity item)
        {
            Damage damage = item.GetComponent<Damage>(CId.Damage);
            
            // Destruction is assumed when remaining hitpoints are at most the damage, or when
            // destroy is set. Example: 2 hitpoints and damage 2 take this branch.
            if(item.GetComponent<Hitpoints>(CId.Hitpoints).amount <= damage.hitpoints ||damage.destroy)
            {
                if(item.HasComponent(CId.PlaySoundOnDestroy))
                {
                    PlaySound playSoundOnDestroy = item.GetComponent<PlaySound>(CId.PlaySoundOnDestroy);
                    audioService.Play(playSoundOnDestroy.audioId, CharacterId.Default, -1, playSoundOnDestroy.delay, 0);
                    // Returning here keeps the layer-hit sound from also playing on destruction.
                    return;
                }
            }

            // Reached when the entity survives, or when it is destroyed but has no
            // PlaySoundOnDestroy.
            PlaySound playSoundAtLayerHit = item.GetComponent<PlaySound>(CId.PlaySoundAtLayerHit);
            audioService.Play(playSoundAtLayerHit.audioId, CharacterId.Default, -1, playSoundAtLayerHit.delay, 0);
        }
    }
}
