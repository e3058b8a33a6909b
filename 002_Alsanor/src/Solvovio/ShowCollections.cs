/*
 * Shows the loading screen, then opens the card-claim view if any cards are waiting to be claimed,
 * and the collections view otherwise.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace Alsanor.Solvovio
{
    public class ShowCollections : Command
    {
        public ShowCollections() { }

        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }

        [Inject]
        public ManagedViewEventSignal managedViewEvent { get; set; }

        [Inject]
        public IUser user { get; set; }


        public override void Execute()
        {
            // Retain keeps the command alive until the loading callback runs, and the Release
            // after the dispatch ends it.
            Retain();
            loadingScreenService.StartLoading(() =>
            {
                if (user.collectionsData.cardsToClaim.Count > 0)
                {
                    managedViewEvent.Dispatch("!ClaimCards");
                }
                else
                {
                    managedViewEvent.Dispatch("!ShowCollections");
                }
                Release();
            });
        }
    }
}
