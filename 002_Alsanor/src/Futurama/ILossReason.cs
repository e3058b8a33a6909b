/*
 * Contract for objects that carry a readable and writable LossReasonId.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    public interface ILossReason
    {
        LossReasonId lossReason { get; set; }
    }
}
