/*
 * Service contract exposing an AuthState, a settable success callback, an injectable sync signal,
 * and Reset.
 */
using System;
using System.Xml.Serialization;

namespace Alsanor.Futurama
{
    public interface ISbsCoreService
    {
        Action onAuthentificationSuccess { get; set; }

        AuthState state { get; }

        SyncUserSignal syncUser { set; }

        void Reset();
    }
}
