using System;

namespace Alsanor.Services.Core.Network
{
    /// <summary>
    /// Responsible for sending requests to Sbs API
    /// </summary>
    public interface ISbsNetworking
    {
        /// <summary>
        /// Sends request to sbs and returns the response
        /// </summary>
        SbsResponse SendRequest(SbsRequest sbsRequest);

        /// <summary>
        /// The time of the last response received
        /// </summary>
        DateTime LastResponseTimestamp { get; }

        /// <summary>
        /// The device time in UTC time of the last response received
        /// </summary>
        DateTime LastResponseDeviceTimeUtc { get; }

        /// <summary>
        /// The boot time of the last response received
        /// </summary>
        long LastResponseBootTime { get; }
    }
}
