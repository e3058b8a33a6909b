/*
 * Declares the StrangeIoC signals for game flow and in-round updates, each fixing only the
 * argument types its Dispatch passes to listeners. FrameUpdateSignal, InitSessionSignal and
 * SlowUpdateSignal carry UnityInject, while every other signal carries CustomInject.
 */
using Alsanor.Modules.Signals;
using Alsanor.Utils.Attributes;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    [UnityInject]
    public class FrameUpdateSignal : Signal { }

    [UnityInject]
    public class InitSessionSignal : Signal { }

    [UnityInject]
    public class SlowUpdateSignal : Signal<float /* timeInterval */> { }

    [CustomInject]
    public class RefreshFromConfigSignal : Signal { }

    [CustomInject]
    public class StartLevelSignal : Signal<int /* index */> { }

    [CustomInject]
    public class StartGameSignal : Signal { }

    [CustomInject]
    public class ResumeGameSignal : Signal { }

    [CustomInject]
    public class CancelGameSignal : Signal { }

    [CustomInject]
    public class RestartLevelSignal : Signal<string /* hash */> { }

    /// <summary>
    /// Adds a bool, linked by the inline note to a free restart, after the same hash string that
    /// RestartLevelSignal carries alone.
    /// </summary>
    [CustomInject]
    public class AdvanceToNextLevelSignal : Signal<string /* hash */, bool /* include free restart */> { }

    [CustomInject]
    public class AdvanceTutorialSignal : Signal { }

    [CustomInject]
    public class PauseGameSignal : Signal { }

    [CustomInject]
    public class RemoveGameSignal : Signal { }

    [CustomInject]
    public class GameLoadedSignal : Signal { }

    [CustomInject]
    public class GameStartedSignal : Signal { }

    /// <summary>
    /// Carries an int and a bool, while ScoreUpdatedSignal and CompanionChargeScoredSignal carry
    /// only an int.
    /// </summary>
    [CustomInject]
    public class MovesUpdatedSignal : Signal<int, bool> { }

    [CustomInject]
    public class ScoreUpdatedSignal : Signal<int> { }

    [CustomInject]
    public class CompanionChargeScoredSignal : Signal<int> { }
}
