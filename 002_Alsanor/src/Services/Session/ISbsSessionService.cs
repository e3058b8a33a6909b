/*
 * Session-service contract to stop or abort sessions and check them either synchronously or
 * through a bool promise.
 */
namespace Alsanor.Services.Session
{
    public delegate void SbsSessionAbortedEvent();
    public delegate void SbsSessionNoConnectionEvent();

    public interface ISbsSessionService
    {
        void StopNoConnectionSession();

        void AbortSession();

        bool CheckSession(bool firstCheck);

        Promises.Promise<bool> CheckSessionAsync(bool firstCheck);
    }
}
