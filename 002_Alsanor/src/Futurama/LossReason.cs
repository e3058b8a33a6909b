/*
 * Plain implementation of ILossReason that holds one settable LossReasonId.
 */
namespace Alsanor.Futurama
{
    public class LossReason:ILossReason
    {
        public LossReasonId lossReason{get;set;}
    }
}
