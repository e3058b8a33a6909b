/*
 * Starts or extends an unlimited boost of the given type by timeInSeconds, records the current
 * time for later clock checks, saves the user and refreshes the app UI.
 */
using System;
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    public class BeginUnlimitedBoost : Command
    {
        public BeginUnlimitedBoost() {}

       
        [Inject]
        public BoostType boostType { get; set; }
        [Inject]
        public int timeInSeconds { get; set; }
        [Inject]
        public IUser user { get; set; }
        [Inject]
        public SaveUserSignal saveUser { get; set; }
        [Inject]
        public UpdateAppUISignal updateAppUI { get; set; }
  
        
        public override void Execute()
        {
            Log.Info("UNLIMITED BOOST " + boostType + " : BEGIN - " + timeInSeconds );

            var currentEndTime = Time.EpochTime();
            if (user.unlimitedBoostEndTimes.ContainsKey(boostType))
            {
                currentEndTime = user.unlimitedBoostEndTimes[boostType];
            }
            // Time is added to the later of the stored end and now, so time left on the boost
            // stacks: end 1000, now 900 and 60 seconds give 1060, while an expired end of 800
            // gives 960.
            int newEndTime = Math.Max(currentEndTime, Time.EpochTime()) + timeInSeconds;
            user.unlimitedBoostEndTimes[boostType] = newEndTime;
            // CheckUnlimitedBoost compares the clock against this value to detect that time went
            // backwards.
            user.unlimitedBoostPreviousTimes[boostType] = Time.EpochTime();
            saveUser.Dispatch(true);
            updateAppUI.Dispatch();
        }

        
    }
}
