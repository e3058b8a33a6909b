/*
 * Goes through each stored unlimited-boost end time. A boost whose recorded previous time lies
 * ahead of the clock is cancelled; a still-running boost gets its previous time refreshed to now.
 * Local user data is written to disk only when at least one entry changed.
 */
using System.Collections.Generic;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    
    public class CheckUnlimitedBoost : strange.extensions.command.impl.Command
    {
        public  CheckUnlimitedBoost()
        {
           
        }

        [Inject]
        public IUser user { get; set; }

       
        [Inject]
        public IUserDataService userDataService { get; set; }

        public override void Execute()
        {
         
            bool dataChanged = false;
            // Loops over a copy because the body assigns into the dictionaries, which would break
            // an enumerator over them directly.
            foreach (var unlimitedBoostEndTimePair in new List<KeyValuePair<BoostType, int>>(user.unlimitedBoostEndTimes))
            {
                

                // Every end-time key needs a matching previous-time entry; BeginUnlimitedBoost
                // writes both together.
                if (this.IsCurrentTimeLessThanPrevious(user.unlimitedBoostPreviousTimes[unlimitedBoostEndTimePair.Key]))
                {
                    // The clock reads earlier than the last recorded time, so both values are
                    // zeroed and the boost ends.
                    user.unlimitedBoostEndTimes[unlimitedBoostEndTimePair.Key] = 0;
                    user.unlimitedBoostPreviousTimes[unlimitedBoostEndTimePair.Key] = 0;
                    dataChanged = true;
                }
                else if (this.IsCurrentTimeLessThanEnd(unlimitedBoostEndTimePair.Value)) 
                {   
                    // For a running boost, the latest seen time is saved so a later clock rollback
                    // can be detected; expired boosts are left as they are.
                    user.unlimitedBoostPreviousTimes[unlimitedBoostEndTimePair.Key] = Alsanor.ThreadSafe.Time.EpochTime();
                    dataChanged = true;
                }
               
            }

            if (dataChanged)
            {
                userDataService.WriteToDisk(user.ExportLocal());
            }
        }

        /// <summary>
        /// Strictly less: a clock equal to the previous time does not cancel the boost.
        /// </summary>
        private bool IsCurrentTimeLessThanPrevious(int previous)
        {
            bool isCurrentTimeLessThanPrevious = false;
            
            if (Alsanor.ThreadSafe.Time.EpochTime() < previous)
            {
                isCurrentTimeLessThanPrevious = true;
               
            }
            return isCurrentTimeLessThanPrevious;
        }

        private bool IsCurrentTimeLessThanEnd(int endTime)
        {
            bool isCurrentTimeLessThanEnd = false;
            
            if (Alsanor.ThreadSafe.Time.EpochTime() < endTime)
            {
                isCurrentTimeLessThanEnd = true;

            }
            return isCurrentTimeLessThanEnd;
        }
    }
}
