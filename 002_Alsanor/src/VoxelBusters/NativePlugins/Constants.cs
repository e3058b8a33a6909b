/*
 * Option enums for native plugin features: authorization status, billing transaction and
 * verification states, a connection state, image and video picking and playback, leaderboards,
 * notifications, sharing, social actions, toasts, composer results and webview controls.
 */
namespace VoxelBusters.NativePlugins
{
  #region Options

  public enum eABAuthorizationStatus
  {
    NOT_DETERMINED,
    RESTRICTED,
    DENIED,
    AUTHORIZED
  }

  /// <summary>
  /// PURCHASED is zero, the default value of an unset field of this type.
  /// </summary>
  public enum eBillingTransactionState
  {
    PURCHASED,
    FAILED,
    RESTORED,
    REFUNDED
  }

  /// <summary>
  /// NOT_CHECKED is zero, the default before verification is set.
  /// </summary>
  public enum eBillingTransactionVerificationState
  {
    NOT_CHECKED,
    SUCCESS,
    FAILED
  }

  public enum eHighwayConnectionState
  {
    INITIALISED,
    CONNECTED,
    DISCONNECTED
  }

  public enum eImageSource
  {
    ALBUM,
    CAMERA,
    BOTH
  }

  [System.Serializable]
  public enum eLeaderboardPageDirection
  {
    NEXT,
    PREVIOUS
  }

  [System.Serializable]
  public enum eLeaderboardTimeScope
  {
    TODAY,
    WEEK,
    ALL_TIME
  }

  [System.Serializable]
  public enum eLeaderboardUserScope
  {
    GLOBAL,
    FRIENDS_ONLY
  }

  /// <summary>
  /// NONE is zero, the default, meaning no repeat.
  /// </summary>
  public enum eNotificationRepeatInterval
  {
    NONE,
    MINUTE,
    HOUR,
    DAY,
    WEEK,
    MONTH,
    YEAR
  }

  public enum ePickImageFinishReason
  {
    SELECTED,
    CANCELLED,
    FAILED
  }

  public enum ePickVideoFinishReason
  {
    SELECTED,
    CANCELLED,
    FAILED
  }

  public enum ePlayVideoFinishReason
  {
    PLAYBACK_ENDED,
    PLAYBACK_ERROR,
    USER_EXITED
  }

  public enum eShareOptions
  {
    UNDEFINED,
    MESSAGE,
    MAIL,
    FB,
    TWITTER,
    WHATSAPP
  }

  public enum eShareResult
  {
    CLOSED
  }

  public enum eSocialActionType
  {
    UPDATE_STATUS,
    UPDATE_STORY,
    UPLOAD_IMAGE,
    GET_CONTACTS,
    GET_FEED
  }

  public enum eToastMessageLength
  {
    SHORT,
    LONG
  }

  public enum eTwitterComposerResult
  {
    CANCELLED,
    DONE
  }

  public enum eWebviewControlType
  {
    NO_CONTROLS,
    CLOSE_BUTTON,
    TOOLBAR
  }

  /// <summary>
  /// Flags: each member is one bit, so Badge | Sound | Alert is 7 and has all three set.
  /// </summary>
  [System.Flags]
  public enum NotificationType
  {
    Badge = 1 << 0, //1
    Sound = 1 << 1, //2
    Alert = 1 << 2, //4
  }

  #endregion
}
