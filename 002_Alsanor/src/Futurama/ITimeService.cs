/*
 * Time contract exposing a DateTime and a flag for whether time is validated.
 */
using System;

namespace Alsanor.Futurama
{
    public interface ITimeService
    {
        DateTime currentMinTime { get; }
        bool isTimeValidated { get; }
    }
}
