/*
 * Achievement contract: unlock an achievement by string id, plus a settable ad spin count.
 */
namespace Alsanor.Futurama {
    public interface IAchievementsService {
        void Unlock(string id);
        int amountAdSpins { get; set;}
    }
}
