namespace Alsanor.Futurama {
	/// <summary>
	/// Static string keys for localization entries.
	/// </summary>
	public static class LocalizationKey {
		/// <summary>
		/// Initial loading page. Usually shown only once.
		/// </summary>
		public const string UI_START_TITLE = "ui_start_title";
		/// <summary>
		/// The value stops at "ui_start_hardmode" and has no "_subtitle" ending, so searching the
		/// translation tables for the constant's name will not find it. Because the field is const,
		/// its text is copied into every call site at compile time, and assemblies that use it must
		/// be rebuilt after the value changes.
		/// </summary>
		public const string UI_START_HARDMODE_SUBTITLE = "ui_start_hardmode";
		/// <summary>
		/// UI_FACEBOOK_DESCRIPTION further down is this value plus "_description"
		/// ("ui_start_facebook_login_description"). Both belong to the start page even though the
		/// constant names differ.
		/// </summary>
		public const string UI_START_FACEBOOK_LOGIN = "ui_start_facebook_login";
		/// <summary>
		/// The value is the hard-mode subtitle key above plus "_score". The two are separate
		/// entries, but a rename that works by prefix on "ui_start_hardmode" will catch both.
		/// </summary>
		public const string UI_START_HARDMODE_SCORE_LABEL = "ui_start_hardmode_score";
		/// <summary>
		/// Title of the inbox.
		/// </summary>
		public const string UI_INBOX_TITLE = "ui_inbox_title";
		/// <summary>
		/// Inbox empty message
		/// </summary>
		public const string UI_INBOX_EMPTY = "ui_inbox_empty";
		/// <summary>
		/// Inbox not logged in message
		/// </summary>
		public const string UI_INBOX_LOGIN_MESSAGE = "ui_inbox_login_message";
		/// <summary>
		/// Facebook button label in the inbox.
		/// </summary>
		public const string UI_INBOX_FACEBOOK_LOGIN = "ui_inbox_facebook_login";
		/// <summary>
		/// Title of the quit window.
		/// </summary>
		public const string UI_QUIT_TITLE = "ui_quit_title";
		/// <summary>
		/// Message of the quit window.
		/// </summary>
		public const string UI_QUIT_TEXT = "ui_quit_text";
		/// <summary>
		/// Title of the pause window.
		/// </summary>
		public const string UI_PAUSE_TITLE = "ui_pause_title";
		/// <summary>
		/// Title of the help window.
		/// </summary>
		public const string UI_HELP_TITLE = "ui_help_title";
		/// <summary>
		/// Caption of the help window.
		/// </summary>
		public const string UI_HELP_CAPTION = "ui_help_caption";
		/// <summary>
		/// Title of the loading screen.
		/// </summary>
		public const string UI_LOADING_TITLE = "ui_loading_title";
		/// <summary>
		/// Title of the 'add lives' window.
		/// </summary>
		public const string UI_ADDLIVES_TITLE = "ui_addlives_title";
		/// <summary>
		/// Additional information in the add lives window to buy lives.
		/// </summary>
		public const string UI_ADDlives_BUYlives_TEXT = "ui_addlives_buylives_text";
		/// <summary>
		/// Additional information in the add lives window to ask friends for more lives.
		/// </summary>
		public const string UI_ADDLIVES_ASKFRIENDS_TEXT = "ui_addlives_askfriends_text";
		/// <summary>
		/// Message for the case there are only less then 'max lives' available.
		/// </summary>
		public const string UI_ADDLIVES_NEXT_LIFE_IN_TEXT = "ui_addlives_next_life_in_text";
		/// <summary>
		/// Title for the case all lives are available.
		/// </summary>
		public const string UI_ADDLIVES_REFILL_LIVES = "ui_addlives_refill_lives";
		/// <summary>
		/// Button for the add lives window. Opens a facebook request popup.
		/// </summary>
		public const string UI_ADDLIVES_WATCH_VIDEO = "ui_addlives_watch_video";
		/// <summary>
		/// A separate entry from UI_LIVES_FULL ("ui_lives_full") and from UI_SETTINGS_LIVES_OPTION
		/// ("ui_settings_livesfull_option"). The three are translated independently, so rewording
		/// one does not change the others.
		/// </summary>
		public const string UI_ADDLIVES_LIVES_FULL = "ui_addlives_lives_full";
		/// <summary>
		/// Title of the 'lives added' window.
		/// </summary>
		public const string UI_LIVESADDED_TITLE = "ui_livesadded_title";
		/// <summary>
		/// Info in the 'lives added' window.
		/// </summary>
		public const string UI_LIVESADDED_PURCHASE_SUCCESSFUL_TEXT = "ui_livesadded_purchase_successful_text";
		/// <summary>
		/// Title of the 'shop' window.
		/// </summary>
		public const string UI_SHOP_TITLE = "ui_shop_title";
		/// <summary>
		/// Caption of the 'shop' window.
		/// </summary>
		public const string UI_SHOP_ERROR = "ui_shop_caption";
		/// <summary>
		/// The value ends in "disabled" while the constant ends in "DISABLE". Only the value
		/// matters for lookup.
		/// </summary>
		public const string UI_SHOP_PAYMENT_DISABLE = "ui_shop_payment_disabled";
		/// <summary>
		/// Shop package badge. Each badge (extra free, popular, best value) has its own key.
		/// </summary>
		public const string UI_SHOP_PACKAGE_EXTRA_FREE = "ui_shop_package_extra_free";
		/// <summary>
		/// Shop package badge, independent of the other package badges.
		/// </summary>
		public const string UI_SHOP_PACKAGE_POPULAR = "ui_shop_package_popular";
		/// <summary>
		/// Lives under "ui_shop_". It is a separate entry from the "ui_starterpack_" keys further
		/// down (title, description, timers, goto button).
		/// </summary>
		public const string UI_SHOP_STARTERPACK = "ui_shop_starterpack";
		/// <summary>
		/// Shop package badge, separate from UI_SHOP_PACKAGE_POPULAR. Nothing here links the two,
		/// so each can be reworded alone.
		/// </summary>
		public const string UI_SHOP_PACKAGE_BEST_VALUE = "ui_shop_package_best_value";
		/// <summary>
		/// HUD move count
		/// </summary>
		public const string UI_GAMEHUD_MOVES = "ui_gamehud_moves";
		/// <summary>
		/// HUD objective
		/// </summary>
		public const string UI_GAMEHUD_OBJECTIVE = "ui_gamehud_objective";
		/// <summary>
		/// Carries no window prefix, unlike UI_ADDLIVES_LIVES_FULL, which belongs to the add-lives
		/// window. The two are distinct keys with their own translations.
		/// </summary>
		public const string UI_LIVES_FULL = "ui_lives_full";
		/// <summary>
		/// More moves popup: title of the window
		/// </summary>
		public const string UI_EXTRAMOVES_TITLE = "ui_extramoves_title";
		/// <summary>
		/// More moves popup: text of the window
		/// </summary>
		public const string UI_EXTRAMOVES_MOVES = "ui_extramoves_moves";
		/// <summary>
		/// The "_almost" variant of UI_EXTRAMOVES_TITLE. Base and variant are separate keys, and
		/// each needs its own translation.
		/// </summary>
		public const string UI_EXTRAMOVES_TITLE_ALMOST = "ui_extramoves_title_almost";
		/// <summary>
		/// Separate from UI_EXTRAMOVES_MOVES ("ui_extramoves_moves"). The two values differ, so
		/// they are two entries in the tables.
		/// </summary>
		public const string UI_EXTRAMOVES_TEXT = "ui_extramoves_text";
		/// <summary>
		/// The "_almost" variant of UI_EXTRAMOVES_TEXT above, kept as its own entry.
		/// </summary>
		public const string UI_EXTRAMOVES_TEXT_ALMOST = "ui_extramoves_text_almost";
		/// <summary>
		/// Extra-health window title. It mirrors the extra-moves keys, and its buttons are the
		/// BUTTON_EXTRAHEALTH_* keys.
		/// </summary>
		public const string UI_EXTRAHEALTH_TITLE = "ui_extrahealth_title";
		/// <summary>
		/// Text of the extra-health window. Unlike extra moves, health has no "_almost" variant in
		/// this table.
		/// </summary>
		public const string UI_EXTRAHEALTH_TEXT = "ui_extrahealth_text";
		/// <summary>
		/// Title of the 'victory' window.
		/// </summary>
		public const string UI_VICTORY_TITLE = "ui_victory_title";
		/// <summary>
		/// Text in the bubble of the 'victory' window.
		/// </summary>
		public const string UI_VICTORY_BUBBLE = "ui_victory_bubble";
		/// <summary>
		/// Refill badge on the victory window, under the same "ui_victory_" prefix as the title and
		/// bubble.
		/// </summary>
		public const string UI_VICTORY_REFILL_BADGE = "ui_victory_refill_badge";
		/// <summary>
		/// Title of the 'quit' window.
		/// </summary>
		public const string UI_SURRENDER_TITLE = "ui_surrender_title";
		/// <summary>
		/// Text in the bubble of the 'quit' window.
		/// </summary>
		public const string UI_SURRENDER_BUBBLE = "ui_surrender_bubble";
		/// <summary>
		/// Additional text in the 'quit' window.
		/// </summary>
		public const string UI_SURRENDER_TEXT = "ui_surrender_text";
		/// <summary>
		/// Title of the 'defeat' window.
		/// </summary>
		public const string UI_DEFEAT_TITLE = "ui_defeat_title";
		/// <summary>
		/// Like UI_START_HARDMODE_SUBTITLE, the value has no "_subtitle" ending. It is just
		/// "ui_defeat_hardmode".
		/// </summary>
		public const string UI_DEFEAT_HARDMODE_SUBTITLE = "ui_defeat_hardmode";
		/// <summary>
		/// Text in the bubble of the 'defeat' window for the case the player did not have enough moves.
		/// </summary>
		public const string UI_DEFEAT_BUBBLE_LOST = "ui_defeat_bubble_lost";
		/// <summary>
		/// Text in the bubble of the 'defeat' window for the case the player quit.
		/// </summary>
		public const string UI_DEFEAT_BUBBLE_QUIT = "ui_defeat_bubble_quit";
		/// <summary>
		/// Name of the color changer companion.
		/// </summary>
		public const string UI_COMPANION_ACTIVATE_COLORCHANGER = "ui_companion_activate_colorchanger";
		/// <summary>
		/// Name of the color collector companion.
		/// </summary>
		public const string UI_COMPANION_ACTIVATE_COLORCOLLECT = "ui_companion_activate_colorcollect";
		/// <summary>
		/// Name of the instabomb companion.
		/// </summary>
		public const string UI_COMPANION_ACTIVATE_INSTABOMB = "ui_companion_activate_instabomb";
		/// <summary>
		/// Name of the instabomb companion.
		/// </summary>
		public const string UI_COMPANION_ACTIVATE_BOMBCLASSIC = "ui_companion_activate_bombclassic";
		/// <summary>
		/// name of the star drone
		/// </summary>
		public const string UI_COMPANION_ACTIVATE_STARDROID = "ui_companion_activate_stardroid";
		/// <summary>
		/// name of the magneto
		/// </summary>
		public const string UI_COMPANION_ACTIVATE_MAGNETO = "ui_companion_activate_magneto";
		/// <summary>
		/// name of the column burster
		/// </summary>
		public const string UI_COMPANION_ACTIVATE_COLUMNBURSTER = "ui_companion_activate_columnburster";
		/// <summary>
		/// name of the row burster
		/// </summary>
		public const string UI_COMPANION_ACTIVATE_ROWBURSTER = "ui_companion_activate_rowburster";
		/// <summary>
		/// name of the snake
		/// </summary>
		public const string UI_COMPANION_ACTIVATE_SNAKE = "ui_companion_activate_snake";
		/// <summary>
		/// name of the ink neighbors
		/// </summary>
		public const string UI_COMPANION_ACITVATE_INK_NEIGHBORS = "ui_companion_activate_inkneighbors";
		/// <summary>
		/// name of color bucket
		/// </summary>
		public const string UI_COMPANION_ACTIVATE_COLOR_BUCKET = "ui_companion_activate_colorbucket";
		/// <summary>
		/// framework key to display the cat power name.
		/// </summary>
		/// 
		/// <value>The user interface companion activate color limiter.</value>
		public const string UI_COMPANION_ACTIVATE_COLOR_LIMITER = "ui_companion_activate_color_limiter";
		/// <summary>
		/// framework key to display the cat power name.
		/// </summary>
		/// 
		/// <value>The user interface companion activate nibblonian.</value>
		public const string UI_COMPANION_ACTIVATE_NIBBLONIAN = "ui_companion_activate_nibblonian";
		/// <summary>
		/// UIs the comapnion activate shotgun.
		/// </summary>
		public const string UI_COMPANION_ACTIVATE_SHOTGUN = "ui_companion_activate_shotgun";
		/// <summary>
		/// The user interface companion activate color limiter.
		/// </summary>
		public const string UI_COMPANION_RUNNING_COLOR_LIMITER_SINGULAR = "ui_companion_running_color_limiter_singular";
		/// <summary>
		/// The user interface companion activate color limiter.
		/// </summary>
		public const string UI_COMPANION_RUNNING_COLOR_LIMITER_PLURAL = "ui_companion_running_color_limiter_plural";
		/// <summary>
		/// Title of the 'you won' window after winning a boss level.
		/// </summary>
		public const string UI_BOSS_WONBANNER_TITLE = "ui_boss_wonbanner_title_world{0:d2}";
		/// <summary>
		/// Title of the 'you won' window after winning a mini boss level.
		/// </summary>
		public const string UI_MINIBOSS_WONBANNER_TITLE = "ui_miniboss_wonbanner_title_world{0:d2}";
		/// <summary>
		/// Default title of the 'you won' window after winning a boss level.
		/// </summary>
		public const string UI_BOSS_WONBANNER_TITLE_DEFAULT = "ui_boss_wonbanner_title";
		/// <summary>
		/// Title of the 'you won' window.
		/// </summary>
		public const string UI_WONBANNER_TITLE = "ui_wonbanner_title";
		/// <summary>
		/// Title of the 'connect' window.
		/// </summary>
		public const string UI_CONNECT_TITLE = "ui_connect_title";
		/// <summary>
		/// Caption of the 'connect' window.
		/// </summary>
		public const string UI_CONNECT_CAPTION = "ui_connect_caption";
		/// <summary>
		/// The pre-filled name of the user in the 'connect' window.
		/// </summary>
		public const string UI_CONNECT_PREFILL = "ui_connect_prefill";
		/// <summary>
		/// Title of the settings popup.
		/// </summary>
		public const string UI_SETTINGS_TITLE = "ui_settings_title";
		/// <summary>
		/// Subtitle of the settings popup, under the same "ui_settings_" prefix as
		/// UI_SETTINGS_TITLE.
		/// </summary>
		public const string UI_SETTINGS_SUBTITLE = "ui_settings_subtitle";
		/// <summary>
		/// One of a left/right pair of settings options. Each side has its own key.
		/// </summary>
		public const string UI_SETTINGS_LEFT_OPTION = "ui_settings_left_option";
		/// <summary>
		/// Right-hand counterpart of UI_SETTINGS_LEFT_OPTION.
		/// </summary>
		public const string UI_SETTINGS_RIGHT_OPTION = "ui_settings_right_option";
		/// <summary>
		/// Sound option of the settings popup.
		/// </summary>
		public const string UI_SETTINGS_SOUND_OPTION = "ui_settings_sound_option";
		/// <summary>
		/// Music option of the settings popup.
		/// </summary>
		public const string UI_SETTINGS_MUSIC_OPTION = "ui_settings_music_option";
		/// <summary>
		/// Download option of the settings popup.
		/// </summary>
		public const string UI_SETTINGS_DOWNLOAD_OPTION = "ui_settings_download_option";
		/// <summary>
		/// Low Power option of the settings popup.
		/// </summary>
		public const string UI_SETTINGS_LOW_POWER_OPTION = "ui_settings_low_power_option";
		/// <summary>
		/// Lives full reminder.
		/// </summary>
		public const string UI_SETTINGS_LIVES_OPTION = "ui_settings_livesfull_option";
		/// <summary>
		/// Dailybar reminder.
		/// </summary>
		public const string UI_SETTINGS_REMINDERS_OPTION = "ui_settings_reminders_option";
		/// <summary>
		/// New levels available reminder.
		/// </summary>
		public const string UI_SETTINGS_NEWLEVELS_OPTION = "ui_settings_newlevels_option";
		/// <summary>
		/// New messages in twitcher reminder.
		/// </summary>
		public const string UI_SETTINGS_TWITCHER_OPTION = "ui_settings_twitcher_option";
		/// <summary>
		/// Language option of the settings popup.
		/// </summary>
		public const string UI_SETTINGS_SELECT_LANGUAGE = "ui_settings_select_language";
		/// <summary>
		/// Help option of the settings popup.
		/// </summary>
		public const string UI_SETTINGS_HELP = "ui_settings_help";
		/// <summary>
		/// Achievements entry of the settings popup.
		/// </summary>
		public const string UI_SETTINGS_ACHIEVEMENTS = "ui_settings_achievements";
		/// <summary>
		/// Story entry of the settings popup. The popup keys for hiding the story
		/// (UI_DISABLE_STORY_*) use the "ui_readerdetection_" prefix, so they do not share a stem
		/// with this one.
		/// </summary>
		public const string UI_SETTINGS_SHOW_STORY = "ui_settings_show_story";
		/// <summary>
		/// Title of the 'highscore' window.
		/// </summary>
		public const string UI_HIGHSCORE_TITLE = "ui_highscore_title";
		/// <summary>
		/// "Send all" action in the highscore window.
		/// </summary>
		public const string UI_HIGHSCORE_SENDALL = "ui_highscore_sendall";
		/// <summary>
		/// Text marking the player in the highscore window.
		/// </summary>
		public const string UI_HIGHSCORE_YOU = "ui_highscore_you";
		/// <summary>
		/// Title of the 'Version outdated' window.
		/// </summary>
		public const string UI_UPDATE_TITLE = "ui_update_title";
		/// <summary>
		/// Button of the outdated-version window. It is separate from
		/// UI_CONTENTMISSING_UPDATE_APP_NOW, which belongs to the forced-update popup.
		/// </summary>
		public const string UI_UPDATE_UPDATE = "ui_update_update";
		/// <summary>
		/// Second button of the outdated-version window, next to UI_UPDATE_UPDATE.
		/// </summary>
		public const string UI_UPDATE_POSTPONE = "ui_update_postpone";
		/// <summary>
		/// Caption under UI_UPDATE_TITLE in the outdated-version window.
		/// </summary>
		public const string UI_UPDATE_CAPTION = "ui_update_caption";
		/// <summary>
		/// Info on the indeterminate purchase page.
		/// </summary>
		public const string UI_PURCHASE_IN_PROGRESS_INFO = "ui_purchase_in_progress_info";
		/// <summary>
		/// Title of the 'purchase failed' window.
		/// </summary>
		public const string UI_PURCHASE_FAILED_TITLE = "ui_purchase_failed_title";
		/// <summary>
		/// Info of the 'purchase failed' window.
		/// </summary>
		public const string UI_PURCHASE_FAILED_INFO = "ui_purchase_failed_info";
		/// <summary>
		/// Title of the 'purchase successful' window.
		/// </summary>
		public const string UI_PURCHASE_SUCCESSFUL_TITLE = "ui_purchase_successful_title";
		/// <summary>
		/// Info of the 'purchase successful' window.
		/// </summary>
		public const string UI_PURCHASE_SUCCESSFUL_INFO = "ui_purchase_successful_info";
		/// <summary>
		/// Title of the 'like us' window.
		/// </summary>
		public const string UI_LIKE_US_TITLE = "ui_like_us_title";
		/// <summary>
		/// Title of the 'like us' window.
		/// </summary>
		public const string UI_LIKE_US_CAPTION = "ui_like_us_caption";
		/// <summary>
		/// Title of the 'like us update' window.
		/// </summary>
		public const string UI_LIKE_US_CAPTION_UPDATE = "ui_like_us_caption_update";
		/// <summary>
		/// Title of the 'rate us' window.
		/// </summary>
		public const string UI_RATE_US_TITLE = "ui_rate_us_title";
		/// <summary>
		/// Caption of the 'rate us' window.
		/// </summary>
		public const string UI_RATE_US_CAPTION = "ui_rate_us_caption";
		/// <summary>
		/// Title of the 'feedback' window.
		/// </summary>
		public const string UI_FEEDBACK_TITLE = "ui_feedback_title";
		/// <summary>
		/// Caption of the 'feedback' window.
		/// </summary>
		public const string UI_FEEDBACK_CAPTION = "ui_feedback_caption";
		/// <summary>
		/// Message text of the 'feedback' email.
		/// </summary>
		public const string UI_FEEDBACK_BUTTON = "ui_feedback_button";
		/// <summary>
		/// Title of the 'managed friend' window.
		/// </summary>
		public const string UI_MFS_TITLE_ = "ui_mfs_title_";
		/// <summary>
		/// Message of the 'managed friend' window for Facebook posting.
		/// </summary>
		public const string UI_MFS_BUTTON_ = "ui_mfs_button_";
		/// <summary>
		/// Tab label in the managed-friend window. This is a complete key; no suffix is appended,
		/// unlike UI_MFS_TITLE_ and UI_MFS_BUTTON_.
		/// </summary>
		public const string UI_MFS_TAB_ALL_FRIENDS = "ui_mfs_tab_all_friends";
		/// <summary>
		/// Second tab label of the managed-friend window, also a complete key.
		/// </summary>
		public const string UI_MFS_TAB_FUTURAMA_FRIENDS = "ui_mfs_tab_futurama_friends";
		/// <summary>
		/// Invite information in the managed-friend window, a complete key.
		/// </summary>
		public const string UI_MFS_INVITE_INFO = "ui_mfs_invite_info";
		/// <summary>
		/// The trailing underscore marks this as a prefix to be completed, like UI_MFS_TITLE_ and
		/// UI_MFS_BUTTON_ above, even though this constant's name has no trailing underscore.
		/// Looked up on its own, "ui_mfs_empty_" is an entry separate from every completed key.
		/// </summary>
		public const string UI_MFS_EMPTY = "ui_mfs_empty_";
		/// <summary>
		/// Text offered on the new intro to encourage login. The intro's login button label is
		/// BUTTON_NEWINTRO_LOGIN.
		/// </summary>
		public const string UI_NEWINTRO_LOGIN_INCENTIVE = "ui_newintro_login_incentive";
		/// <summary>
		/// ScoringBar, when you complete the game as first part of the Tutorial.
		/// </summary>
		public const string UI_TUTORIAL_GAME_COMPLETE = "ui_tutorial_game_complete";
		/// <summary>
		/// 'more moves' window: Buy more moves button label.
		/// </summary>
		/// 
		public const string BUTTON_EXTRAMOVES_BUYMOVES = "button_extramoves_buymoves";
		/// <summary>
		/// Uses the "button_" prefix although the name says it is a description. The
		/// climber-continue description (UI_CLIMBERCONTINUE_DESCRIPTION) shares that pattern.
		/// </summary>
		public const string BUTTON_EXTRAMOVES_DESCRIPTION = "button_extramoves_description";
		/// <summary>
		/// 'more moves' window: Continue button label.
		/// </summary>
		/// 
		public const string BUTTON_EXTRAMOVES_CONTINUE = "button_extramoves_continue";
		/// <summary>
		/// Counterpart of BUTTON_EXTRAMOVES_BUYMOVES for the extra-health window.
		/// </summary>
		public const string BUTTON_EXTRAHEALTH_BUYHEALTH = "button_extrahealth_buyhealth";
		/// <summary>
		/// Counterpart of BUTTON_EXTRAMOVES_CONTINUE for the extra-health window. It is not the
		/// generic BUTTON_CONTINUE.
		/// </summary>
		public const string BUTTON_EXTRAHEALTH_CONTINUE = "button_extrahealth_continue";
		/// <summary>
		/// Play label for the new intro, a separate entry from the generic BUTTON_PLAY.
		/// </summary>
		public const string BUTTON_NEWINTRO_PLAY = "button_newintro_play";
		/// <summary>
		/// NewIntro Facebook login button label
		/// </summary>
		public const string BUTTON_NEWINTRO_LOGIN = "button_newintro_login";
		/// <summary>
		/// Error retry button in the shop.
		/// </summary>
		public const string BUTTON_SHOP_RETRY = "button_shop_retry";
		/// <summary>
		/// First button in any popup.
		/// </summary>
		public const string BUTTON_OK = "button_ok";
		/// <summary>
		/// Second button in any popup.
		/// </summary>
		public const string BUTTON_CANCEL = "button_cancel";
		/// <summary>
		/// Loading screen text key.
		/// </summary>
		public const string BUTTON_LOADING = "button_loading";
		/// <summary>
		/// Play button label.
		/// </summary>
		public const string BUTTON_PLAY = "button_play";
		/// <summary>
		/// Continue button label.
		/// </summary>
		/// 
		public const string BUTTON_CONTINUE = "button_continue";
		/// <summary>
		/// Next button label.
		/// </summary>
		/// 
		public const string BUTTON_NEXT = "button_next";
		/// <summary>
		/// Retry button label.
		/// </summary>
		/// 
		public const string BUTTON_RETRY = "button_retry";
		/// <summary>
		/// Replay button label.
		/// </summary>
		/// 
		public const string BUTTON_REPLAY = "button_replay";
		/// <summary>
		/// Activate button label.
		/// </summary>
		/// 
		public const string BUTTON_ACTIVATE = "button_activate";
		/// <summary>
		/// Connect button label.
		/// </summary>
		/// 
		public const string BUTTON_LOGIN = "button_login";
		/// <summary>
		/// Disconnect button label.
		/// </summary>
		/// 
		public const string BUTTON_LOGOUT = "button_logout";
		/// <summary>
		/// Select all button label.
		/// </summary>
		/// 
		public const string BUTTON_SELECTALL = "button_selectall";
		/// <summary>
		/// Rate us button label.
		/// </summary>
		/// 
		public const string BUTTON_RATE_US = "button_rate_us";
		/// <summary>
		/// Decline button label.
		/// </summary>
		/// 
		public const string BUTTON_DECLINE = "button_decline";
		/// <summary>
		/// Remind me later button label.
		/// </summary>
		/// 
		public const string BUTTON_REMIND_ME_LATER = "button_remind_me_later";
		/// <summary>
		/// Send button label.
		/// </summary>
		/// 
		public const string BUTTON_SEND = "button_send";
		/// <summary>
		/// Free of charge button label.
		/// </summary>
		/// 
		public const string BUTTON_FREE_OF_CHARGE = "button_free_of_charge";
		/// <summary>
		/// Yes button label.
		/// </summary>
		/// 
		public const string BUTTON_YES = "button_yes";
		/// <summary>
		/// No button label.
		/// </summary>
		/// 
		public const string BUTTON_NO = "button_no";
		/// <summary>
		/// 'Collect x Gem' objective style.
		/// </summary>
		public const string OBJECTIVE_GEMS = "objective_gems";
		/// <summary>
		/// 'Collect x Coin' objective style.
		/// </summary>
		public const string OBJECTIVE_COINS = "objective_coins";
		/// <summary>
		/// 'Clear x item' objective style.
		/// </summary>
		public const string OBJECTIVE_CLEAR = "objective_clear";
		/// <summary>
		/// 'Score x Points' objective style.
		/// </summary>
		public const string OBJECTIVE_SCORE = "objective_score";
		/// <summary>
		/// Default objective style for labels.
		/// </summary>
		public const string OBJECTIVE_LABEL = "objective_label";
		/// <summary>
		/// used in 'Defeat friend' objective and the boss battle turn banner.
		/// </summary>
		public const string OBJECTIVE_BOSS = "objective_boss";
		/// <summary>
		/// Composite format key. String.Format(OBJECTIVE, "gems") gives "objective_gems", the same
		/// text as OBJECTIVE_GEMS, so the fixed OBJECTIVE_* keys above and this pattern name the
		/// same entries. The argument goes in exactly as given, with no case change, so "Gems"
		/// gives "objective_Gems", which is a different key. The braces are format syntax: a
		/// literal brace added to this value must be doubled, or String.Format throws a
		/// FormatException.
		/// </summary>
		public const string OBJECTIVE = "objective_{0}";
		/// <summary>
		/// A color is labeled with key: 'color_' + ColorType.ToString().
		/// </summary>
		public const string COLOR = "color_";
		/// <summary>
		/// Meow power suffix.
		/// </summary>
		public const string UI_COMPANION_LABEL = "ui_meowpower";
		/// <summary>
		/// Prefix. The trailing underscore is the only thing that sets it apart from
		/// UI_COMPANION_LABEL ("ui_meowpower"). Appending a type name X gives "ui_meowpower_X",
		/// while the label key stays "ui_meowpower". Without the underscore the two families would
		/// run together.
		/// </summary>
		public const string UI_COMPANION_TYPE = "ui_meowpower_";
		/// <summary>
		/// Target label for stars.
		/// </summary>
		public const string UI_STAR_TARGET = "ui_star_target";
		/// <summary>
		/// Target label for a friend's score, separate from the plain score target below.
		/// </summary>
		public const string UI_FRIEND_SCORE_TARGET = "ui_friend_score_target";
		/// <summary>
		/// Target label for score.
		/// </summary>
		public const string UI_SCORE_TARGET = "ui_score_target";
		/// <summary>
		/// Plain score label, with no "_target" ending.
		/// </summary>
		public const string UI_SCORE = "ui_score";
		/// <summary>
		/// Names a number-formatting symbol rather than wording. It sits in the same key table, so
		/// each language supplies its own separator text.
		/// </summary>
		public const string THOUSANDS_SEPARATOR = "thousands_separator";
		/// <summary>
		/// The only key here with a "hint_" prefix. Searching for "ui_" will not find it.
		/// </summary>
		public const string HINT_MATCH_CORRECT_AMOUNT = "hint_match_correct_amount";
		/// <summary>
		/// The value drops the "ui_" prefix that the constant name carries. The minimap keys below
		/// do the same.
		/// </summary>
		public const string UI_WORLDMAP_DATE = "worldmap_date";
		/// <summary>
		/// Minimap key with no "ui_" prefix in its value, like UI_WORLDMAP_DATE.
		/// </summary>
		public const string UI_MINIMAP_GOTOWORLD = "minimap_gotoworld";
		/// <summary>
		/// Minimap label for the locked state.
		/// </summary>
		public const string UI_MINIMAP_LOCKED = "minimap_locked";
		/// <summary>
		/// Minimap label naming what unlocks.
		/// </summary>
		public const string UI_MINIMAP_UNLOCKS = "minimap_unlocks";
		/// <summary>
		/// Minimap label for content not yet out.
		/// </summary>
		public const string UI_MINIMAP_COMING_SOON = "minimap_coming_soon";
		/// <summary>
		/// Minimap date label. The value is "minimap_date", distinct from "worldmap_date" above.
		/// </summary>
		public const string UI_MINIMAP_DATE = "minimap_date";
		/// <summary>
		/// The value is "minimap_world_completed"; it contains no form of "mastered", so search the
		/// tables by value, not by constant name.
		/// </summary>
		public const string UI_MINIMAP_MASTERED = "minimap_world_completed";
		/// <summary>
		/// Title of the boost purchase window. UI_BOOSTSHOP_TITLE is a separate entry.
		/// </summary>
		public const string UI_BOOST_PURCHASE_TITLE = "ui_boost_purchase_title";
		/// <summary>
		/// Timer text in the boost purchase window. UI_BOOST_PURCHASE_NO_TIMER covers the case
		/// without a timer.
		/// </summary>
		public const string UI_BOOST_PURCHASE_TIMER_HOURS_MINUTES_SECONDS = "ui_boost_purchase_timer_hours_minutes_seconds";
		/// <summary>
		/// Prefix completed by appending a suffix. "boosts_info_" + "title_X" gives
		/// "boosts_info_title_X", which is exactly UI_BOOSTS_INFO_TITLE + "X". A suffix that starts
		/// with "title_" would therefore reach the info-title entry instead of its own info text.
		/// </summary>
		public const string UI_BOOST_INFO = "boosts_info_";
		/// <summary>
		/// Prefix for a boost name. The plural keys near the shop tabs share it: UI_BOOST_NAME +
		/// "plural_ColorSort" is "boosts_name_plural_ColorSort", the value of
		/// BOOSTS_NAME_PLURAL_COLORSORT. If this prefix changes and those six plural keys do not,
		/// singular and plural names end up in different key families.
		/// </summary>
		public const string UI_BOOST_NAME = "boosts_name_";
		/// <summary>
		/// The no-timer case of the boost purchase window, paired with
		/// UI_BOOST_PURCHASE_TIMER_HOURS_MINUTES_SECONDS.
		/// </summary>
		public const string UI_BOOST_PURCHASE_NO_TIMER = "ui_boost_purchase_no_timer";
		/// <summary>
		/// Buy button of the boost purchase window.
		/// </summary>
		public const string UI_BOOST_BUY = "ui_boost_buy";
		/// <summary>
		/// Boost shop title.
		/// </summary>
		/// 
		public const string UI_BOOSTSHOP_TITLE = "ui_boostshop_title";
		/// <summary>
		/// Boost shop button to call boost inventory.
		/// </summary>
		/// 
		public const string UI_BOOSTSHOP_INVENTORY = "ui_boostshop_inventory";
		/// <summary>
		/// Boost shop button to ask people for boosters.
		/// </summary>
		/// 
		public const string UI_BOOSTSHOP_ASK_FOR_HELP = "ui_boostshop_ask_for_help";
		/// <summary>
		/// Boost shop success title.
		/// </summary>
		/// 
		public const string UI_BOOSTSHOP_SUCCESS_TITLE = "ui_boostshop_success_title";
		/// <summary>
		/// Boost shop success info.
		/// </summary>
		/// 
		public const string UI_BOOSTSHOP_SUCCESS_INFO = "ui_boostshop_success_info";
		/// <summary>
		/// Boost shop success continue.
		/// </summary>
		/// 
		public const string UI_BOOSTSHOP_SUCCESS_CONTINUE = "ui_boostshop_success_continue";
		/// <summary>
		/// The constant name says BOOST but the value says "boosts" ("ui_boosts_times").
		/// </summary>
		public const string UI_BOOST_TIMES = "ui_boosts_times";
		/// <summary>
		/// Prefix for boost buy title.
		/// </summary>
		/// 
		public const string UI_BOOSTS_BUY_TITLE = "boosts_buy_title_";
		/// <summary>
		/// Prefix for boost description.
		/// </summary>
		public const string UI_BOOSTS_DESCRIPTION_ = "boosts_description_";
		/// <summary>
		/// Boost select title.
		/// </summary>
		public const string UI_SELECT_BOOSTS = "boosts_select_boosts";
		/// <summary>
		/// Boost bubble button.
		/// </summary>
		public const string UI_BOOST_BUBBLE_BUTTON = "ui_boost_bubble_button";
		/// <summary>
		/// Prefix for boost name.
		/// </summary>
		public const string UI_BOOSTS_INFO_TITLE = "boosts_info_title_";
		/// <summary>
		/// BOOST UNLOCKED POPUP TITLE.
		/// </summary>
		public const string UI_BOOSTS_UNLOCKED_TITLE = "boosts_unlocked_title";
		/// <summary>
		/// BOOST UNLOCKED POPUP DESCRIPTION PREFIX.
		/// </summary>
		public const string UI_BOOSTS_UNLOCKED_DESCRIPTION_ = "boosts_unlocked_description_";
		/// <summary>
		/// BOOST UNLOCKED POPUP BUTTON.
		/// </summary>
		public const string UI_BOOSTS_UNLOCKED_BUTTON = "boosts_unlocked_button";
		/// <summary>
		/// PREGAME INFO POPUP: Locked boost tooltip.
		/// </summary>
		public const string UI_BOOST_LOCKED_TOOLTIP = "boost_locked_tooltip";
		/// <summary>
		/// PREGAME INFO POPUP: Deactivated boost tooltip.
		/// </summary>
		public const string UI_BOOST_DEACTIVATED_TOOLTIP = "boost_deactivated_tooltip";
		/// <summary>
		/// Boost Gift popup title. 
		/// 
		/// </summary>
		public const string UI_BOOSTS_GIFT_TITLE = "boosts_gift_title";
		/// <summary>
		/// Boost Gift popup button. 
		/// 
		/// </summary>
		public const string UI_BOOSTS_GIFT_BUTTON = "boosts_gift_button";
		/// <summary>
		/// Pre-game boost info popup title. 
		/// </summary>
		public const string UI_PRE_GAME_BOOST_INFO_TITLE = "ui_pre_game_boost_info_title";
		/// <summary>
		/// Pre-game boost info popup locked title. 
		/// </summary>
		public const string UI_PRE_GAME_BOOST_INFO_LOCKED_TITLE = "ui_pre_game_boost_info_locked_title";
		/// <summary>
		/// Pre-game boost info popup locked description. 
		/// </summary>
		public const string UI_PRE_GAME_BOOST_INFO_LOCKED_DESCRIPTION = "ui_pre_game_boost_info_locked_description";
		/// <summary>
		/// In-game boost info button. 
		/// </summary>
		public const string UI_IN_GAME_BOOST_INFO_BUTTON = "ui_ingame_boost_info_button";
		/// <summary>
		/// In-game boost info description for boost. 
		/// </summary>
		public const string UI_BOOST_INFO_TITLE_ = "ui_boost_info_title_";
		/// <summary>
		/// Skip translation. 
		/// </summary>
		public const string UI_SKIP = "ui_skip";
		/// <summary>
		/// Prefix, completed by appending a suffix, in the same way the comment on COLOR describes.
		/// </summary>
		public const string CHARACTER_ = "character_";
		/// <summary>
		/// Prefix for a request title. It is meant to be completed with the same suffix as
		/// FB_REQUEST_MESSAGE_ below, so that title and message describe one request.
		/// </summary>
		public const string FB_REQUEST_TITLE_ = "fb_request_title_";
		/// <summary>
		/// Prefix for a request message, paired suffix by suffix with FB_REQUEST_TITLE_ above.
		/// </summary>
		public const string FB_REQUEST_MESSAGE_ = "fb_request_message_";
		/// <summary>
		/// String format for World names.
		/// </summary>
		public const string WORLD_NAME = "{0}_name";
		/// <summary>
		/// String format for Cascade reward names.
		/// </summary>
		public const string UI_CASCADEREWARD = "ui_cascadereward_";
		/// <summary>
		/// String format for Companion ready to be charged by starcollection.
		/// </summary>
		public const string UI_COMPANION_CHARGED = "ui_companion_charged_";
		/// <summary>
		/// Text of reshuffle message.
		/// </summary>
		public const string UI_RESHUFFLE_MESSAGE = "ui_reshuffle_message";
		/// <summary>
		/// Title of 'identityconflict' window.
		/// </summary>
		public const string UI_IDENTITYCONFLICT_TITLE = "ui_identityconflict_title";
		/// <summary>
		/// Caption of 'identityconflict' window.
		/// </summary>
		public const string UI_IDENTITYCONFLICT_DESCRIPTION = "ui_identityconflict_description";
		/// <summary>
		/// Identityconflict continue button.
		/// </summary>
		public const string UI_IDENTITYCONFLICT_CONTINUE = "ui_identityconflict_continue";
		/// <summary>
		/// Identityconflict switch to new identity button.
		/// </summary>
		public const string UI_IDENTITYCONFLICT_SWITCH_TO_NEW = "ui_identityconflict_switch_to_new";
		/// <summary>
		/// Identityconflict switch to existing identity button.
		/// </summary>
		public const string UI_IDENTITYCONFLICT_SWITCH_TO_EXISTING = "ui_identityconflict_switch_to_existing";
		/// <summary>
		/// End of level banner win message format.
		/// </summary>
		public const string WIN_MESSAGE = "win_message_level{0:d3}";
		/// <summary>
		/// Actual text for opponent's turn banner.
		/// 
		/// "ui_boss_turn" was too similar to "ui_boss_wonbanner_title". It also didn't make sense with the localization/design team if boss should be untranslateable.
		/// </summary>
		public const string UI_BOSSBATTLE_BOSS_TURN = "ui_bossbattle_boss_turn";
		/// <summary>
		/// Actual text for your turn banner.
		/// </summary>
		public const string UI_BOSSBATTLE_YOUR_TURN = "ui_bossbattle_your_turn";
		/// <summary>
		/// The title of the 'Coming soon' popup.
		/// </summary>
		public const string UI_END_OF_CONTENT_TITLE = "ui_end_of_content_title";
		/// <summary>
		/// The caption for the 'Coming soon' popup should there be a countdown (Towel Day).
		/// </summary>
		public const string UI_END_OF_CONTENT_COUNTDOWN_CAPTION = "ui_end_of_content_countdown_caption";
		/// <summary>
		/// The caption for the 'Coming soon' popup, default case.
		/// </summary>
		/// <value>The user interface end of content no countdown caption.</value>
		public const string UI_END_OF_CONTENT_NO_COUNTDOWN_CAPTION = "ui_end_of_content_offline_caption";
		/// <summary>
		/// Lower caption of the 'Coming soon' popup. It is shown in both the countdown and the
		/// no-countdown variants' key family.
		/// </summary>
		public const string UI_END_OF_CONTENT_LOWER_CAPTION = "ui_end_of_content_lower_caption";
		/// <value>The user interface missing content title.</value>
		/// <summary>
		/// Default title of the missing content popup that is shown when the download failed.
		/// </summary>
		public const string UI_CONTENTMISSING_TITLE = "ui_contentmissing_title";
		/// <summary>
		/// Info on the missing content popup that is shown when the download failed.
		/// </summary>
		public const string UI_CONTENTMISSING_INFO = "ui_contentmissing_info";
		/// <summary>
		/// Retry download button on the missing content popup that is shown when the download failed.
		/// </summary>
		public const string UI_CONTENTMISSING_BUTTON_RETRY = "ui_contentmissing_button_retry";
		/// <summary>
		/// Title of the popup that reminds the player of the possibility to download content while the world map is active.
		/// </summary>
		public const string UI_CONTENTMISSING_EARLY_DOWNLOAD = "ui_contentmissing_earlydownload";
		/// <summary>
		/// Progress text of the downloader on the missing content popup
		/// </summary>
		public const string UI_CONTENTMISSING_DOWNLOADING = "ui_contentmissing_downloading";
		/// <summary>
		/// Text of the missing content popup that is used when non downloadable content is missing.
		/// </summary>
		public const string UI_CONTENTMISSING_REQUIRED = "ui_contentmissing_required";
		/// <summary>
		/// Text of the popup that reminds before the startup of an early download.
		/// </summary>
		public const string UI_CONTENTMISSING_EARLY_DOWNLOAD_MOBILE = "ui_contentmissing_earlydownload_mobile";
		/// <summary>
		/// Yes button label of the 'Start download' popup
		/// </summary>
		public const string UI_CONTENTMISSING_YES = "ui_contentmissing_yes";
		/// <summary>
		/// Remind me button label of the 'Start download' popup
		/// </summary>
		public const string UI_CONTENTMISSING_REMINDME = "ui_contentmissing_remindme";
		/// <summary>
		/// Always button label of the 'Start download' popup
		/// </summary>
		public const string UI_CONTENTMISSING_ALWAYS = "ui_contentmissing_always";
		/// <summary>
		/// One WiFi only button label of the 'Start download' popup
		/// </summary>
		public const string UI_CONTENTMISSING_WIFIONLY = "ui_contentmissing_wifionly";
		/// <summary>
		/// Download label of the 'Start download' popup
		/// </summary>
		public const string UI_CONTENTMISSING_DOWNLOAD = "ui_contentmissing_download";
		/// <summary>
		/// Title of the popup that forces the player to update.
		/// </summary>
		public const string UI_CONTENTMISSING_UPDATE_REQUIRED = "ui_contentmissing_update_required";
		/// <summary>
		/// Button label of the popup that forces the player to update.
		/// </summary>
		public const string UI_CONTENTMISSING_UPDATE_APP_NOW = "ui_contentmissing_update_now";
		/// <summary>
		/// Progress text of the downloader while downloading all packages
		/// </summary>
		public const string UI_CONTENTMISSING_DOWNLOADING_PACKAGES = "ui_contentmissing_downloading_packages";
		/// <summary>
		/// One of four countdown unit labels (days, hours, minutes, seconds), each a separate
		/// entry.
		/// </summary>
		public const string UI_COUNTDOWN_LABEL_DAYS = "ui_countdown_label_days";
		/// <summary>
		/// Hours label of the countdown.
		/// </summary>
		public const string UI_COUNTDOWN_LABEL_HOURS = "ui_countdown_label_hours";
		/// <summary>
		/// Minutes label of the countdown.
		/// </summary>
		public const string UI_COUNTDOWN_LABEL_MINUTES = "ui_countdown_label_minutes";
		/// <summary>
		/// Seconds label of the countdown.
		/// </summary>
		public const string UI_COUNTDOWN_LABEL_SECONDS = "ui_countdown_label_seconds";
		/// <summary>
		/// The title of the 'storybook' window.
		/// </summary>
		public const string UI_STORYBOOK_TITLE = "ui_storybook_title";
		/// <summary>
		/// The title of the 'storybook' window.
		/// </summary>
		public const string UI_STORYBOOK_LOCKED_TITLE = "ui_storybook_locked_title";
		/// <summary>
		/// The title of the 'storybook' window.
		/// </summary>
		public const string UI_STORYBOOK_LOCKED_BODY = "ui_storybook_locked_body";
		/// <summary>
		/// The title of the 'storybook' entry. Also the prefix to all following keys associated with the new story.
		/// </summary>
		public const string UI_STORYBOOK_UNLOCKED_TITLE = "ui_storybook_title_";
		/// <summary>
		/// The body of the 'storybook' window that should be shown when a storybook page exists.
		/// </summary>
		public const string UI_STORYBOOK_UNLOCKED_BODY = "ui_storybook_body_";
		/// <summary>
		/// The title of the 'storybook' entry. Also the prefix to all following keys associated with the new story.
		/// </summary>
		public const string UI_STORYBOOK_OVERLAY_FAILED = "ui_storybook_overlay_failed";
		/// <summary>
		/// The body of the 'storybook' window that should be shown when a storybook page exists.
		/// </summary>
		public const string UI_STORYBOOK_OVERLAY_DOWNLOADING = "ui_storybook_overlay_downloading";
		/// <summary>
		/// The spin info text for the first time the player spins for the day.
		/// </summary>
		/// 
		/// <value>The user interface ADSPIN first spin.</value>
		public const string UI_ADSPIN_FIRST_SPIN = "ui_adspin_firstspin";
		/// <summary>
		/// The info text for the 'free spin' window about the spin on the same game session.
		/// </summary>
		/// 
		/// <value>The user interface ADSPIN newsession 1.</value>
		public const string UI_ADSPIN_NEWSESSION_1 = "ui_adspin_newsession_1";
		/// <summary>
		/// The info text for the 'free spin' window about the spin on the same game session.
		/// </summary>
		/// 
		/// <value>The user interface ADSPIN newsession 2.</value>
		public const string UI_ADSPIN_NEWSESSION_2 = "ui_adspin_newsession_2";
		/// <summary>
		/// The info text for the 'free spin' window about the spin on the same game session.
		/// </summary>
		/// 
		/// <value>The user interface ADSPIN spinning1.</value>
		public const string UI_ADSPIN_SPINNING_1 = "ui_adspin_whilespinning_1";
		/// <summary>
		/// The info text for the 'free spin' window about the spin on the same game session.
		/// </summary>
		/// 
		/// <value>The user interface ADSPIN spinning2.</value>
		public const string UI_ADSPIN_SPINNING_2 = "ui_adspin_whilespinning_2";
		/// <summary>
		/// The info text for the 'free spin' window to show the new 2 hour cooldown. (If player has ads unlocked)
		/// </summary>
		/// 
		/// <value>The user interface ADSPIN afterspin cooldown.</value>
		public const string UI_ADSPIN_AFTERSPIN_COOLDOWN = "ui_adspin_afterspin_cooldown";
		/// <summary>
		/// The info text for the 'free spin' window to show how to get another spin. (If player doesn't have ads unlocked
		/// </summary>
		/// 
		/// <value>The user interface ADSPIN afterspin noads1.</value>
		public const string UI_ADSPIN_AFTERSPIN_NOADS1 = "ui_adspin_afterspin_noads_1";
		/// <summary>
		/// The info text for the 'free spin' window to show how to get another spin. (If player doesn't have ads unlocked)
		/// </summary>
		/// 
		/// <value>The user interface ADSPIN afterspin noads2.</value>
		public const string UI_ADSPIN_AFTERSPIN_NOADS2 = "ui_adspin_afterspin_noads_2";
		/// <summary>
		/// The info text for the 'free spin' window to offer a new spin.
		/// </summary>
		/// 
		/// <value>The user interface ADSPIN replay1.</value>
		public const string UI_ADSPIN_REPLAY_1 = "ui_adspin_samesession_1";
		/// <summary>
		/// The info text for the 'free spin' window to offer a new spin.
		/// </summary>
		/// 
		/// <value>The user interface ADSPIN replay2.</value>
		public const string UI_ADSPIN_REPLAY_2 = "ui_adspin_samesession_2";
		/// <summary>
		/// The title of the 'free spin' window.
		/// </summary>
		/// 
		/// <value>The user interface ADSPIN title.</value>
		public const string UI_ADSPIN_TITLE = "ui_adspin_title";
		/// <summary>
		/// The cool down time information for the 'free spin' window.
		/// </summary>
		/// 
		/// <value>The user interface ADSPIN mins.</value>
		public const string UI_ADSPIN_MINS = "ui_adspin_mins";
		/// <summary>
		/// The button text for the spin button in the 'free spin' window.
		/// </summary>
		/// 
		/// <value>The user interface ADSPIN spin.</value>
		public const string UI_ADSPIN_SPIN = "ui_adspin_spin";
		/// <summary>
		/// The info text for the 'free spin' window to offer a new spin after offline time.
		/// </summary>
		/// 
		/// <value>The user interface ADSPIN offline.</value>
		public const string UI_ADSPIN_OFFLINE = "ui_adspin_offline";
		/// <summary>
		/// Key prefix for the ad spin rewards. The full key is dynamically build: [UI_ADSPIN_REWARD]"ReferenceName". eg: "ui_adspin_reward_coins20".
		/// </summary>
		/// 
		/// <value>The user interface ADSPIN reward.</value>
		public const string UI_ADSPIN_REWARD = "ui_adspin_reward_{0}";
		/// <summary>
		/// Key prefix for the ad spin jackpot rewards. The full key is dynamically build: [UI_ADSPIN_REWARD_JACKPOT]"ReferenceName". eg: "ui_adspin_reward_jackpot_coins20".
		/// </summary>
		/// 
		/// <value>The user interface ADSPIN jackpot.</value>
		public const string UI_ADSPIN_JACKPOT = "ui_adspin_jackpot_{0}";
		/// <summary>
		/// The spin info text for the first time the player spins for the day.
		/// </summary>
		/// 
		/// <value>The user interface ADSPIN first spin.</value>
		public const string UI_CASHSPIN_FIRST_SPIN = "ui_cashspin_firstspin";
		/// <summary>
		/// The info text for the 'free spin' window about the spin on the same game session.
		/// </summary>
		/// 
		/// <value>The user interface CASHSPIN newsession count.</value>
		public const string UI_CASHSPIN_NEWSESSION = "ui_cashspin_newsession_{0}";
		/// <summary>
		/// The info text for the 'free spin' window about the spin on the same game session.
		/// </summary>
		/// 
		/// <value>The user interface CASHSPIN spinning1.</value>
		public const string UI_CASHSPIN_SPINNING_1 = "ui_cashspin_whilespinning_1";
		/// <summary>
		/// The info text for the 'free spin' window about the spin on the same game session.
		/// </summary>
		/// 
		/// <value>The user interface CASHSPIN spinning2.</value>
		public const string UI_CASHSPIN_SPINNING_2 = "ui_cashspin_whilespinning_2";
		/// <summary>
		/// "nothing to spin exception"  For unlimited Live boost
		/// </summary>
		/// 
		/// <value>The user interface CASHSPIN reward unlimitedlives minutes.</value>
		public const string UI_CASHSPIN_REWARD_UNLIMITEDLIVES_MINUTES = "ui_cashspin_reward_unlimitedlives_minutes";
		/// <summary>
		/// "nothing to spin exception"  For unlimited Live boost in hours
		/// </summary>
		/// 
		/// <value>The user interface CASHSPIN reward unlimitedlives hour.</value>
		public const string UI_CASHSPIN_REWARD_UNLIMITEDLIVES_HOUR = "ui_cashspin_reward_unlimitedlives_hour";
		/// <summary>
		/// Key prefix for the ad spin rewards. The full key is dynamically build: [UI_ADSPIN_REWARD]"ReferenceName". eg: "ui_adspin_reward_coins20".
		/// </summary>
		/// 
		/// <value>The user interface CASHSPIN reward.</value>
		public const string UI_CASHSPIN_REWARD = "ui_cashspin_reward_{0}";
		/// <summary>
		/// Key prefix for the ad spin rewards after spining every item. The full key is dynamically build: [UI_ADSPIN_REWARD]"ReferenceName". eg: "ui_adspin_reward_coins20".
		/// </summary>
		/// 
		/// <value>The user interface CASHSPIN afterspin count.</value>
		public const string UI_CASHSPIN_AFTERSPIN = "ui_cashspin_afterspin_{0}";
		/// <summary>
		/// The spin title addition.
		/// </summary>
		/// 
		/// <value>The user interface CASHSPIN title addition.</value>
		public const string UI_CASHSPIN_TITLE_ADDITION = "ui_cashspin_title_addition";
		/// <summary>
		/// The spin title.
		/// </summary>
		/// 
		/// <value>The user interface CASHSPIN title.</value>
		public const string UI_CASHSPIN_TITLE = "ui_cashspin_title";
		/// <summary>
		/// The cool down time information for the 'free spin' window.
		/// </summary>
		/// 
		/// <value>The user interface CASHSPIN mins.</value>
		public const string UI_CASHSPIN_MINS = "ui_cashspin_mins";
		/// <summary>
		/// The jackpot reward description.
		/// </summary>
		/// 
		/// <value>The user interface CASHSPIN h.</value>
		public const string UI_CASHSPIN_H = "ui_cashspin_jackpotprize_h";
		/// <summary>
		/// The button text for the spin button in the 'free spin' window.
		/// </summary>
		/// 
		/// <value>The user interface CASHSPIN spin.</value>
		public const string UI_CASHSPIN_SPIN = "ui_adspin_spin";
		/// <summary>
		/// The plural hours term
		/// </summary>
		public const string UI_CASHSPIN_HRS = "ui_cashspin_hrs";
		/// <summary>
		/// The singular hour term
		/// </summary>
		public const string UI_CASHSPIN_HR = "ui_cashspin_hr";
		/// <summary>
		/// The free button text.
		/// </summary>
		/// 
		/// <value>The user interface spin free.</value>
		public const string UI_SPIN_FREE = "ui_spin_free";
		/// <summary>
		/// The button text for the starterpack goto button
		/// </summary>
		public const string UI_STARTERPACK_GOTO_BUTTON = "ui_starterpack_goto_button";
		/// <summary>
		/// Key prefix for Twitcher usernames. Gets appended the twitcher reference name.
		/// key: twitch_"Name", value: "How the character is referenced", i-e twitch_bender, value: "Bender".
		/// </summary>
		/// 
		/// <value>The twitcher twitch.</value>
		public const string TWITCHER_TWITCH = "twitch_{0}";
		/// <summary>
		/// Key for the "real" name for the twitcher profile on the intro page.
		/// </summary>
		/// 
		/// <value>The twitcher realname.</value>
		public const string TWITCHER_REALNAME = "twitcher_{0}_realname";
		/// <summary>
		/// Key for the twitcher name on the twitcher tweets on the intro page.
		/// </summary>
		/// 
		/// <value>The twitcher twitchername.</value>
		public const string TWITCHER_TWITCHERNAME = "twitcher_{0}_twitchername";
		/// <summary>
		/// Key for the biography of the twitcher profile on the intro page.
		/// </summary>
		/// 
		/// <value>The twitcher bio.</value>
		public const string TWITCHER_BIO = "twitcher_{0}_bio";
		/// <summary>
		/// Key for the share button on the intro page for the twitcher profile.
		/// </summary>
		/// 
		/// <value>The twitcher share button.</value>
		public const string TWITCHER_SHARE_BUTTON = "twitcher_share";
		/// <summary>
		/// Key for the text to share on facebook when sharing a twitcher profile.
		/// </summary>
		/// 
		/// <value>The twitcher share text.</value>
		public const string TWITCHER_SHARE_TEXT = "twitcher_share_text";
		/// <summary>
		/// Key for the text on the follow button on the intro page for twitcher profiles.
		/// </summary>
		/// 
		/// <value>The twitcher start following.</value>
		public const string TWITCHER_START_FOLLOWING = "twitcher_start_following";
		/// <summary>
		/// Key for the banner that shows the profile pictures of the players social Twitcher sphere.
		/// </summary>
		/// 
		/// <value>The twitcher home.</value>
		public const string TWITCHER_HOME = "twitcher_home";
		/// <summary>
		/// Key for the banner that shows the profile pictures and the statistics about the players social Twitcher sphere and profile.
		/// </summary>
		/// 
		/// <value>The twitcher contacts.</value>
		public const string TWITCHER_CONTACTS = "twitcher_contacts";
		/// <summary>
		/// Key for the string that is display when no likes exist.
		/// </summary>
		/// 
		/// <value>The twitcher likes none.</value>
		public const string TWITCHER_LIKES_NONE = "twitcher_likes_none";
		/// <summary>
		/// Key for the string that is display when one like exist.
		/// </summary>
		/// 
		/// <value>The twitcher likes single name.</value>
		public const string TWITCHER_LIKES_SINGLE_NAME = "twitcher_likes_single_name";
		/// <summary>
		/// Key for the string that is display when multiple like exist.
		/// </summary>
		/// 
		/// <value>The twitcher likes multiple names.</value>
		public const string TWITCHER_LIKES_MULTIPLE_NAMES = "twitcher_likes_multiple_names";
		/// <summary>
		/// Key for the string that is display when multiple like exist.
		/// </summary>
		/// 
		/// <value>The twitcher likes multiple names and multiple others.</value>
		public const string TWITCHER_LIKES_MULTIPLE_NAMES_AND_ONE_OTHER = "twitcher_likes_multipe_names_and_one_other";
		/// <summary>
		/// Key for the string that is display when multiple like exist.
		/// </summary>
		/// 
		/// <value>The twitcher likes multiple names and multiple others.</value>
		public const string TWITCHER_LIKES_MULTIPLE_NAMES_AND_MULTIPLE_OTHERS = "twitcher_likes_multiple_names_and_multiple_others";
		/// <summary>
		/// Key for the string that is display when multiple like exist.
		/// </summary>
		/// 
		/// <value>The twitcher likes multiple names and multiple others.</value>
		public const string TWITCHER_LIKES_MULTIPLE_OTHERS = "twitcher_likes_multiple_others";
		/// <summary>
		/// Key for the string that is display when one like exist.
		/// </summary>
		/// 
		/// <value>The twitcher likes multiple names.</value>
		public const string TWITCHER_LIKES_ONE_OTHER = "twitcher_likes_one_other";
		/// <summary>
		/// Key for the string that represents the date when a twitch happened for less than one hour.
		/// </summary>
		/// 
		/// <value>The twitcher date now.</value>
		public const string TWITCHER_DATE_NOW = "twitcher_date_now";
		/// <summary>
		/// Key for the string that represents the minutes in a twitch date.
		/// </summary>
		/// 
		/// <value>The twitcher date minutes.</value>
		public const string TWITCHER_DATE_MINUTES = "twitcher_date_minutes";
		/// <summary>
		/// Key for the string that represents the hours in a twitch date.
		/// </summary>
		/// 
		/// <value>The twitcher date hours.</value>
		public const string TWITCHER_DATE_HOURS = "twitcher_date_hours";
		/// <summary>
		/// Key for the string that represents the hours in a twitch date.
		/// </summary>
		/// 
		/// <value>The twitcher date days.</value>
		public const string TWITCHER_DATE_DAYS = "twitcher_date_days";
		/// <summary>
		/// Title of the local notification for new twitches.
		/// </summary>
		/// 
		/// <value>The notification twitcher title.</value>
		public const string NOTIFICATION_TWITCHER_TITLE = "notification_twitcher_title";
		/// <summary>
		/// Display format of the local notification for new twitches. String.Format with Profile name as "{0}".
		/// </summary>
		/// 
		/// <value>The notification twitcher format.</value>
		public const string NOTIFICATION_TWITCHER_FORMAT = "notification_twitcher_format";
		/// <summary>
		/// The message to show while the ShareHelpers are loading.
		/// </summary>
		/// 
		/// <value>The screenshot loading.</value>
		public const string SCREENSHOT_LOADING = "screenshot_loading";
		/// <summary>
		/// In case the share preloading took too long
		/// </summary>
		/// 
		/// <value>The screenshot timeout.</value>
		public const string SCREENSHOT_TIMEOUT = "screenshot_timeout";
		/// <summary>
		/// pregame collections reset indicator
		/// </summary>
		/// 
		/// <value>The user interface collections reset time.</value>
		public const string UI_COLLECTIONS_RESET_TIME = "ui_collections_reset";
		/// <summary>
		/// collection store title
		/// </summary>
		/// 
		/// <value>Collections store title.</value>
		public const string COLLECTIONS_STORE_TITLE = "ui_collections_shop_title";
		/// <summary>
		/// collection store pack name
		/// </summary>
		/// 
		/// <value>The user interface collections pack name.</value>
		public const string UI_COLLECTIONS_PACK_NAME = "ui_collections_shop_";
		/// <summary>
		/// collection store pack info on contents.
		/// </summary>
		/// 
		/// <value>The user interface collections pack includes.</value>
		public const string UI_COLLECTIONS_PACK_INCLUDES = "ui_collections_shop_includes";
		/// <summary>
		/// collection store pack buy button
		/// </summary>
		/// 
		/// <value>The user interface collections pack buy.</value>
		public const string UI_COLLECTIONS_PACK_BUY = "ui_collections_shop_button_buy";
		/// <summary>
		/// collection store details offer title
		/// </summary>
		/// 
		/// <value>The user interface collections shop offer title.</value>
		public const string UI_COLLECTIONS_SHOP_OFFER_TITLE = "ui_collections_shop_offer_title";
		/// <summary>
		/// Collections store details time selector string
		/// </summary>
		/// 
		/// <value>The user interface collections shop offer timer.</value>
		public const string UI_COLLECTIONS_SHOP_OFFER_TIMER = "ui_collections_shop_offer_timer";
		/// <summary>
		/// prefix for card names
		/// </summary>
		/// 
		/// <value>The user interface collectible card name.</value>
		public const string UI_COLLECTIBLE_CARD_NAME = "ui_collectible_card_name_";
		/// <summary>
		/// prefix for card quotes
		/// </summary>
		/// 
		/// <value>The user interface collectible card quote.</value>
		public const string UI_COLLECTIBLE_CARD_QUOTE = "ui_collectible_card_quote_";
		/// <summary>
		/// prefix for card author name
		/// </summary>
		/// 
		/// <value>The user interface collectible card author.</value>
		public const string UI_COLLECTIBLE_CARD_AUTHOR = "ui_collectible_card_author_";
		/// <summary>
		/// reveal screen duplicate card title
		/// </summary>
		/// 
		/// <value>The user interface collectible reveal duplicate.</value>
		public const string UI_COLLECTIBLE_REVEAL_DUPLICATE = "ui_collectible_reveal_duplicate";
		/// <summary>
		/// reveal screen new card title
		/// </summary>
		/// 
		/// <value>The user interface collectible reveal new.</value>
		public const string UI_COLLECTIBLE_REVEAL_NEW = "ui_collectible_reveal_new";
		/// <summary>
		/// tier prefix on card
		/// </summary>
		/// 
		/// <value>The user interface collectible tier.</value>
		public const string UI_COLLECTIBLE_TIER = "ui_collectible_rarity";
		/// <summary>
		/// official tier names
		/// key: "ui_collectible_rarity_common" value: "Common"
		/// </summary>
		/// 
		/// <value>The user interface collectible tier common.</value>
		public const string UI_COLLECTIBLE_TIER_COMMON = "ui_collectible_rarity_common";
		/// <summary>
		/// The user interface collectible tier uncommon.
		/// </summary>
		/// 
		/// <value>The user interface collectible tier uncommon.</value>
		public const string UI_COLLECTIBLE_TIER_UNCOMMON = "ui_collectible_rarity_uncommon";
		/// <summary>
		/// The user interface collectible tier rare.
		/// </summary>
		/// 
		/// <value>The user interface collectible tier rare.</value>
		public const string UI_COLLECTIBLE_TIER_RARE = "ui_collectible_rarity_rare";
		/// <summary>
		/// The user interface collectible tier very rare.
		/// </summary>
		/// 
		/// <value>The user interface collectible tier very rare.</value>
		public const string UI_COLLECTIBLE_TIER_VERY_RARE = "ui_collectible_rarity_veryrare";
		/// <summary>
		/// The user interface collectible tier legendary.
		/// </summary>
		/// 
		/// <value>The user interface collectible tier legendary.</value>
		public const string UI_COLLECTIBLE_TIER_LEGENDARY = "ui_collectible_rarity_legendary";
		/// <summary>
		/// state prefix on card
		/// </summary>
		/// 
		/// <value>The user interface collectible card state.</value>
		public const string UI_COLLECTIBLE_CARD_STATE = "ui_collectible_state";
		/// <summary>
		/// The user interface collectible card uncollected unknown.
		/// </summary>
		/// 
		/// <value>The user interface collectible card uncollected unknown.</value>
		public const string UI_COLLECTIBLE_CARD_UNCOLLECTED_UNKNOWN = "ui_collectible_state_uncollected";
		/// <summary>
		/// The user interface collectible card traded.
		/// </summary>
		/// 
		/// <value>The user interface collectible card traded.</value>
		public const string UI_COLLECTIBLE_CARD_TRADED = "ui_collectible_state_traded";
		/// <summary>
		/// The user interface collectible card collected.
		/// </summary>
		/// 
		/// <value>The user interface collectible card collected.</value>
		public const string UI_COLLECTIBLE_CARD_COLLECTED = "ui_collectible_state_collected";
		/// <summary>
		/// The user interface collectible card locked.
		/// </summary>
		/// 
		/// <value>The user interface collectible card locked.</value>
		public const string UI_COLLECTIBLE_CARD_LOCKED = "ui_collectible_state_locked";
		/// <summary>
		/// card details popup title
		/// </summary>
		/// 
		/// <value>The user interface collectible details title.</value>
		public const string UI_COLLECTIBLE_DETAILS_TITLE = "ui_collectible_details_title";
		/// <summary>
		/// card details popup button
		/// </summary>
		/// 
		/// <value>The user interface collectible details button.</value>
		public const string UI_COLLECTIBLE_DETAILS_BUTTON = "ui_collectible_details_button";
		/// <summary>
		/// The user interface collectible details unknown.
		/// </summary>
		/// 
		/// <value>Collectible details unknown string</value>
		public const string UI_COLLECTIBLE_DETAILS_UNKNOWN = "ui_collectible_details_unknown";
		/// <summary>
		/// The user interface collections overview title.
		/// </summary>
		public const string UI_COLLECTIONS_OVERVIEW_TITLE = "ui_collections_overview_title";
		/// <summary>
		/// The user interface collections overview button getmore.
		/// </summary>
		public const string UI_COLLECTIONS_OVERVIEW_BUTTON_GETMORE = "ui_collections_overview_button_getmore";
		/// <summary>
		/// The user interface collections overview button new.
		/// </summary>
		/// 
		/// <value>The user interface collections overview button new.</value>
		public const string UI_COLLECTIONS_OVERVIEW_BUTTON_NEW = "ui_collections_overview_button_new";
		/// <summary>
		/// The user interface collectible claim rewards title.
		/// </summary>
		/// 
		/// <value>The user interface collectible claim rewards title.</value>
		public const string UI_COLLECTIBLE_CLAIM_REWARDS_TITLE = "ui_collectible_claim_rewards_title";
		/// <summary>
		/// The user interface collections rewardinfo rewardreceived.
		/// </summary>
		/// 
		/// <value>The user interface collections rewardinfo rewardreceived.</value>
		public const string UI_COLLECTIONS_REWARDINFO_REWARDRECEIVED = "ui_collections_rewardinfo_rewardreceived";
		/// <summary>
		/// The user interface collections reward 1card.
		/// </summary>
		/// 
		/// <value>The user interface collections reward 1card.</value>
		public const string UI_COLLECTIONS_REWARD_1CARD = "ui_collections_reward_1card";
		/// <summary>
		/// The user interface collections reward multiplecards.
		/// </summary>
		/// 
		/// <value>The user interface collections reward multiplecards.</value>
		public const string UI_COLLECTIONS_REWARD_MULTIPLECARDS = "ui_collections_reward_multiplecards";
		/// <summary>
		/// The user interface collections reward extralive.
		/// </summary>
		/// 
		/// <value>The user interface collections reward extralive.</value>
		public const string UI_COLLECTIONS_REWARD_EXTRALIVE = "ui_collections_reward_extralive";
		/// <summary>
		/// The user interface collections reward extracard.
		/// </summary>
		/// 
		/// <value>The user interface collections reward extracard.</value>
		public const string UI_COLLECTIONS_REWARD_EXTRACARD = "ui_collections_reward_extracard";
		/// <summary>
		/// The user interface collections reward dailybarextension.
		/// </summary>
		/// 
		/// <value>The user interface collections reward dailybarextension.</value>
		public const string UI_COLLECTIONS_REWARD_DAILYBAREXTENSION = "ui_collections_reward_dailybarextension";
		/// <summary>
		/// The user interface collections reward currency.
		/// </summary>
		/// 
		/// <value>The user interface collections reward currency.</value>
		public const string UI_COLLECTIONS_REWARD_CURRENCY = "ui_collections_reward_currency";
		/// <summary>
		/// The user interface collections reward Unlimited lives.
		/// </summary>
		/// 
		/// <value>The user interface collections reward currency.</value>
		public const string UI_COLLECTIONS_REWARD_UNLIMITED_LIVES = "ui_collections_infinitelives";
		/// <summary>
		/// The user interface collectible rewardinfo info.
		/// </summary>
		public const string UI_COLLECTIBLE_REWARDINFO_INFO = "ui_collections_rewardinfo_info";
		/// <summary>
		/// The user interface collectible rewardinfo locked.
		/// </summary>
		public const string UI_COLLECTIBLE_REWARDINFO_LOCKED = "ui_collections_rewardinfo_locked";
		/// <summary>
		/// The user interface collectible reward hardmode_locked.
		/// </summary>
		public const string UI_COLLECTIBLE_REWARD_HARDMODE_LOCKED = "ui_collections_reward_hardmode_locked";
		/// <summary>
		/// The user interface collectible Reward Locked.
		/// </summary>
		public const string UI_COLLECTIBLE_REWARD_LOCKED = "ui_collections_reward_locked";
		/// <summary>
		/// The user interface collections reward extralive.
		/// </summary>
		/// 
		/// <value>The user interface collections reward extralive.</value>
		public const string UI_COLLECTIONS_REWARD_UNLIMITED_LIVES_MIN = "ui_collections_reward_unlimited_lives_min";
		/// <summary>
		/// The user interface collections reward extralive.
		/// </summary>
		/// 
		/// <value>The user interface collections reward extralive.</value>
		public const string UI_COLLECTIONS_REWARD_UNLIMITED_LIVES_HOURS = "ui_collections_reward_unlimited_lives_hours";
		/// <summary>
		/// The user interface collections reward extralive.
		/// </summary>
		/// 
		/// <value>The user interface collections reward extralive.</value>
		public const string UI_COLLECTIONS_REWARD_UNLIMITED_LIVES_MIN_HOURS = "ui_collections_reward_unlimited_lives_min_hours";
		/// <summary>
		/// The user interface collections reward ship.
		/// </summary>
		/// 
		/// <value>The user interface collections reward ship.</value>
		public const string UI_COLLECTIONS_REWARD_SHIP = "ui_collections_reward_";
		/// <summary>
		/// The value joins "tradein" into one word, while the constant name splits it as TRADE_IN.
		/// </summary>
		public const string UI_COLLECTIONS_BUTTON_TRADE_IN = "ui_collections_button_tradein";
		/// <summary>
		/// The user interface collections button claim.
		/// </summary>
		/// 
		/// <value>The user interface collections button claim.</value>
		public const string UI_COLLECTIONS_BUTTON_CLAIM = "ui_collections_button_claim";
		/// <summary>
		/// The user interface collection name.
		/// </summary>
		/// 
		/// <value>The user interface collection name.</value>
		public const string UI_COLLECTION_NAME = "ui_collection_name_";
		/// <summary>
		/// The user interface collection episode.
		/// </summary>
		/// 
		/// <value>The user interface collection episode.</value>
		public const string UI_COLLECTION_EPISODE = "ui_collectible_episode";
		/// <summary>
		/// The user interface starterpack title.
		/// </summary>
		/// 
		/// <value>The user interface starterpack title.</value>
		public const string UI_STARTERPACK_TITLE = "ui_starterpack_title";
		/// <summary>
		/// The user interface starterpack description.
		/// </summary>
		/// 
		/// <value>The user interface starterpack description.</value>
		public const string UI_STARTERPACK_DESCRIPTION = "ui_starterpack_description";
		/// <summary>
		/// The user interface starterpack timer singular.
		/// </summary>
		/// 
		/// <value>The user interface starterpack timer singular.</value>
		public const string UI_STARTERPACK_TIMER_SINGULAR = "ui_starterpack_timer_singular";
		/// <summary>
		/// The user interface starterpack timer plural.
		/// </summary>
		/// 
		/// <value>The user interface starterpack timer plural.</value>
		public const string UI_STARTERPACK_TIMER_PLURAL = "ui_starterpack_timer_plural";
		/// <summary>
		/// The user interface starterpack timer lessthanone.
		/// </summary>
		/// 
		/// <value>The user interface starterpack timer lessthanone.</value>
		public const string UI_STARTERPACK_TIMER_LESSTHANONE = "ui_starterpack_timer_lessthanone";
		/// <summary>
		/// The user interface starterpack discount amount.
		/// </summary>
		/// 
		/// <value>The user interface starterpack discount amount.</value>
		public const string UI_STARTERPACK_DISCOUNT_AMOUNT = "ui_starterpack_discount_amount";
		/// <summary>
		/// Game Over messages start with this key, for example: ui_climber_cilan is the message for cilan when he does not have contiunes left in his level.
		/// </summary>
		/// 
		/// <value>The user interface climbercontinue title.</value>
		public const string UI_CLIMBERCONTINUE_TITLE = "ui_climbercontinue_title";
		/// <summary>
		/// The user interface climbercontinue description.
		/// </summary>
		/// 
		/// <value>The user interface climbercontinue description.</value>
		public const string UI_CLIMBERCONTINUE_DESCRIPTION = "button_climbercontinue_description";
		/// <summary>
		/// Buy message text.
		/// </summary>
		/// 
		/// <value>The button climbercontinue buycontinue.</value>
		public const string BUTTON_CLIMBERCONTINUE_BUYCONTINUE = "button_climbercontinue_buycontinue";
		/// <summary>
		/// The button climbercontinue continue.
		/// </summary>
		/// 
		/// <value>The button climbercontinue continue.</value>
		public const string BUTTON_CLIMBERCONTINUE_CONTINUE = "button_climbercontinue_continue";
		/// <summary>
		/// Text of Continue button
		/// </summary>
		public const string UI_COMICCONTEXT_CONTINUE = "ui_comiccontext_continue";
		/// <summary>
		/// Text of Share button
		/// </summary>
		public const string UI_COMICCONTEXT_SHARE = "ui_comiccontext_share";
		/// <summary>
		/// Text of Replay button
		/// </summary>
		public const string UI_COMICCONTEXT_REPLAY = "ui_comiccontext_replay";
		/// <summary>
		/// Text of Quit button
		/// </summary>
		public const string UI_COMICCONTEXT_QUIT = "ui_comiccontext_quit";
		/// <summary>
		/// Text appended to the defeat message when sharing.
		/// </summary>
		public const string COMIC_SHARE_TEXT = "comic_share_text";
		/// <summary>
		/// Event: ui_event_info_close_button
		/// </summary>
		/// 
		/// <value>The user interface event info close button.</value>
		public const string UI_EVENT_INFO_CLOSE_BUTTON = "ui_event_info_close_button";
		/// <summary>
		/// Event: ui_event_info_countdown_lable
		/// </summary>
		/// 
		/// <value>The user interface event info countdown label.</value>
		public const string UI_EVENT_INFO_COUNTDOWN_LABEL = "ui_event_info_countdown_label";
		/// <summary>
		/// Event: ui_event_apphud_button
		/// </summay>
		/// 
		/// <value>The UI event am pack HUD button.</value>
		public const string UI_EVENT_APPHUD_BUTTON = "ui_event_apphud_button";
		/// <summary>
		/// Offer: ui_offer_timer_singular
		/// </summay>
		/// 
		/// <value>The UI offer timer singular.</value>
		public const string UI_OFFER_TIMER_SINGULAR = "ui_offer_timer_singular";
		/// <summary>
		/// Offer: ui_offer_timer_plural
		/// </summary>
		public const string UI_OFFER_TIMER_PLURAL = "ui_offer_timer_plural";
		/// <summary>
		/// Offer: ui_offer_timer_lessthanone
		/// </summary>
		/// 
		/// <value>The user interface event starterpack timer lessthanone.</value>
		public const string UI_OFFER_TIMER_LESSTHANONE = "ui_offer_timer_lessthanone";
		/// <summary>
		/// Offer: ui_offer_item_unlimited_lives_min
		/// </summary>
		/// 
		/// <value>The UI offer item unlimited_lives_min.</value>
		public const string UI_OFFER_ITEM_UNLIMITED_LIVES_MIN = "ui_offer_item_unlimited_lives_min";
		/// <summary>
		/// Offer: ui_offer_item_unlimited_lives_hours
		/// </summary>
		/// 
		/// <value>The UI offer item unlimited_lives_hours.</value>
		public const string UI_OFFER_ITEM_UNLIMITED_LIVES_HOURS = "ui_offer_item_unlimited_lives_hours";
		/// <summary>
		/// Offer: ui_offer_item_unlimited_lives_min_hours
		/// </summary>
		public const string UI_OFFER_ITEM_UNLIMITED_LIVES_MIN_HOURS = "ui_offer_item_unlimited_lives_min_hours";
		/// <summary>
		/// Offer: ui_offer_discount_sticker
		/// </summay>
		/// 
		/// <value>The UI offer item unlimited_lives_hours.</value>
		public const string UI_OFFER_DISCOUNT_STICKER = "ui_offer_discount_sticker";
		/// <summary>
		/// Offer: ui_offer_apphud_button
		/// </summay>
		/// 
		/// <value>The UI offer AM pack HUD button.</value>
		public const string UI_OFFER_APPHUD_BUTTON = "ui_offer_apphud_button";
		/// <summary>
		/// Text for the FAP enable popup title
		/// </summary>
		public const string UI_DISABLE_STORY_TITLE = "ui_readerdetection_title";
		/// <summary>
		/// Text for the FAP enable popup caption
		/// </summary>
		public const string UI_DISABLE_STORY_CAPTION = "ui_readerdetection_description";
		/// <summary>
		/// Text for the FAP enable popup enable button
		/// </summary>
		public const string UI_DISABLE_STORY_ENABLE_BUTTON = "ui_readerdetection_buttonnohide";
		/// <summary>
		/// Text for the FAP enable popup enable button
		/// </summary>
		public const string UI_DISABLE_STORY_DISABLE_BUTTON = "ui_readerdetection_buttonhide";
		/// <summary>
		/// Text for the shutdown popup title
		/// </summary>
		public const string UI_SHUTDOWN_TITLE = "ui_shutdown_title";
		/// <summary>
		/// Text for the shutdown popup info
		/// </summary>
		public const string UI_SHUTDOWN_INFO = "ui_shutdown_info";
		/// <summary>
		/// Text for the shutdown popup info teaser
		/// </summary>
		public const string UI_SHUTDOWN_EXTRA = "ui_shutdown_info_extra";
		/// <summary>
		/// Text for the shutdown popup button
		/// </summary>
		public const string UI_SHUTDOWN_BUTTON = "ui_shutdown_button";
		/// <summary>
		/// Text for the out of bucks popup info
		/// </summary>
		public const string UI_OUT_OF_BUCKS_INFO = "ui_outofbucks_info";
		/// <summary>
		/// Text for the out of bucks popup button
		/// </summary>
		public const string UI_OUT_OF_BUCKS_BUTTON = "ui_outofbucks_button";
		/// <summary>
		/// Text for the out of bucks popup title
		/// </summary>
		public const string UI_OUT_OF_BUCKS_TITLE = "ui_outofbucks_title";
		/// <summary>
		/// Text for the shutdown warning popup title
		/// </summary>
		public const string UI_SHUTDOWN_WARNING_TITLE = "ui_shutdown_warning_title";
		/// <summary>
		/// Text for the shutdown warning popup info
		/// </summary>
		public const string UI_SHUTDOWN_WARNING_INFO = "ui_shutdown_warning_info";
		/// <summary>
		/// Text for the shutdown warning popup info teaser
		/// </summary>
		public const string UI_SHUTDOWN_WARNING_EXTRA = "ui_shutdown_warning_info_extra";
		/// <summary>
		/// Text for the shutdown warning popup button
		/// </summary>
		public const string UI_SHUTDOWN_WARNING_BUTTON = "ui_shutdown_warning_button";
		/// <summary>
		/// deep link popup text prefix
		/// </summary>
		public const string UI_DEEPLINK_MESSAGE = "ui_deeplink_message_";
		/// <summary>
		/// deep link popup ok button
		/// </summary>
		public const string UI_DEEPLINK_OK = "ui_deeplink_ok";
		/// <summary>
		/// Text for all cases where the the used code is already claimed
		/// </summary>
		public const string UI_DEEPLINK_MESSAGE_ALREADYCLAIMED = "ui_deeplink_message_alreadyclaimed";
		/// <summary>
		/// Title of the 'ship selector' window.
		/// </summary>
		public const string UI_SHIP_SELECTOR_TITLE = "ui_ship_selector_title";
		/// <summary>
		/// select button
		/// </summary>
		public const string UI_SHIP_SELECTOR_SELECT_BUTTON = "ui_ship_selector_select_button";
		/// <summary>
		/// equipped button
		/// </summary>
		public const string UI_SHIP_SELECTOR_EQUIPPED_BUTTON = "ui_ship_selector_equipped_button";
		/// <summary>
		/// cards button
		/// </summary>
		public const string UI_SHIP_SELECTOR_CARDS_BUTTON = "ui_ship_selector_cards_button";
		/// <summary>
		/// prefix for unlocked ship name
		/// </summary>
		public const string UI_SHIP_SELECTOR_SHIP_NAME = "ui_ship_selector_ship_name_{0}";
		/// <summary>
		/// prefix for unlock info
		/// </summary>
		public const string UI_SHIP_SELECTOR_UNLOCK_INFO = "ui_ship_selector_unlock_info_{0}";
		/// <summary>
		/// Title of the Facebook popup.
		/// </summary>
		public const string UI_FACEBOOK_POPUP_TITLE = "ui_facebook_popup_title";
		/// <summary>
		/// Description of the Facebook popup.
		/// </summary>
		public const string UI_FACEBOOK_POPUP_DESCRIPTION = "ui_facebook_popup_description";
		/// <summary>
		/// Info of the Facebook popup.
		/// </summary>
		public const string UI_FACEBOOK_POPUP_INFO = "ui_facebook_popup_info";
		/// <summary>
		/// Info of the Facebook popup.
		/// </summary>
		public const string UI_FACEBOOK_POPUP_FREE_LABEL = "ui_facebook_popup_free_label";
		/// <summary>
		/// Button of the Facebook popup.
		/// </summary>
		public const string UI_FACEBOOK_POPUP_BUTTON = "ui_facebook_popup_button";
		/// <summary>
		/// Title of the Facebook login in popup.
		/// </summary>
		public const string UI_FACBEOOK_LOGIN_SUCCESSFUL_TITLE = "ui_facebook_login_successful_title";
		/// <summary>
		/// Description of the Facebook login popup.
		/// </summary>
		public const string UI_FACBEOOK_LOGIN_SUCCESSFUL_DESCRIPTION = "ui_facebook_login_successful_description";
		/// <summary>
		/// Button of the Facebook login popup.
		/// </summary>
		public const string UI_FACBEOOK_LOGIN_SUCCESSFUL_BUTTON = "ui_facebook_login_successful_button";
		/// <summary>
		/// Free Bucks popup title
		/// </summary>
		public const string UI_DAILY_BUCKS_CLAIM_TITLE = "ui_daily_bucks_claim_title";
		/// <summary>
		/// Free Bucks popup amount
		/// </summary>
		public const string UI_DAILY_BUCKS_CLAIM_BUTTON = "ui_daily_bucks_claim_button";
		/// <summary>
		/// Free Bucks popup next time
		/// </summary>
		public const string UI_DAILY_BUCKS_CLAIM_INFO_NEXT = "ui_daily_bucks_claim_info_next";
		/// <summary>
		/// ui_shop_daily_bucks
		/// </summary>
		/// 
		/// <value>The user interface shop daily bucks title.</value>
		public const string UI_SHOP_DAILY_BUCKS_TITLE = "ui_shop_daily_bucks";
		/// <summary>
		/// ui_shop_daily_bucks_description
		/// </summary>
		/// 
		/// <value>The user interface shop daily bucks description desc.</value>
		public const string UI_SHOP_DAILY_BUCKS_DESCRIPTION = "ui_shop_daily_bucks_description";
		/// <summary>
		/// ui_shop_daily_bucks_description_running
		/// </summary>
		/// 
		/// <value>The user interface shop daily bucks description running.</value>
		public const string UI_SHOP_DAILY_BUCKS_DESCRIPTION_RUNNING = "ui_shop_daily_bucks_description_running";
		/// <summary>
		/// ui_shop_daily_bucks_upto
		/// </summay>
		/// 
		/// <value>The user interface shop daily bucks upto.</value>
		public const string UI_SHOP_DAILY_BUCKS_UPTO = "ui_shop_daily_bucks_upto";
		/// <summary>
		/// ui_shop_daily_bucks_time_left
		/// </summary>
		/// 
		/// <value>The user interface shop daily bucks time left.</value>
		public const string UI_SHOP_DAILY_BUCKS_TIME_LEFT = "ui_shop_daily_bucks_time_left";
		/// <summary>
		/// Offer: ui_offer_facebook_description
		/// </summay>
		/// 
		/// <value>The UI offer AM pack HUD button.</value>
		public const string UI_FACEBOOK_DESCRIPTION = "ui_start_facebook_login_description";
		/// <summary>
		/// The ui daily bucks info title.
		/// </summary>
		/// 
		/// <value>The ui daily bucks info title.</value>
		public const string UI_DAILY_BUCKS_INFO_TITLE = "ui_daily_bucks_info_title";
		/// <summary>
		/// The ui daily bucks info description1.
		/// </summary>
		/// 
		/// <value>The ui daily bucks info description1.</value>
		public const string UI_DAILY_BUCKS_INFO_DESCRIPTION1 = "ui_daily_bucks_info_description1";
		/// <summary>
		/// The ui daily bucks info description2.
		/// </summary>
		/// 
		/// <value>The ui daily bucks info description2.</value>
		public const string UI_DAILY_BUCKS_INFO_DESCRIPTION2 = "ui_daily_bucks_info_description2";
		/// <summary>
		/// The ui daily bucks info description3.
		/// </summary>
		/// 
		/// <value>The ui daily bucks info description3.</value>
		public const string UI_DAILY_BUCKS_INFO_DESCRIPTION3 = "ui_daily_bucks_info_description3";
		/// <summary>
		/// The ui daily bucks info badge.
		/// </summary>
		/// 
		/// <value>The ui daily bucks info badge.</value>
		public const string UI_DAILY_BUCKS_INFO_BADGE = "ui_daily_bucks_info_description_upto";
		/// <summary>
		/// The ui free bucks info title.
		/// </summary>
		/// 
		/// <value>The ui free bucks info title.</value>
		public const string UI_FREE_BUCKS_INFO_TITLE = "ui_free_bucks_info_title";
		/// <summary>
		/// The ui free bucks info description1.
		/// </summary>
		/// 
		/// <value>The ui free bucks info description1.</value>
		public const string UI_FREE_BUCKS_INFO_DESCRIPTION1 = "ui_free_bucks_info_description1";
		/// <summary>
		/// The ui free bucks info description2.
		/// </summary>
		/// 
		/// <value>The ui free bucks info description2.</value>
		public const string UI_FREE_BUCKS_INFO_DESCRIPTION2 = "ui_free_bucks_info_description2";
		/// <summary>
		/// The ui free bucks info description.
		/// </summary>
		/// 
		/// <value>The ui free bucks info description.</value>
		public const string UI_FREE_BUCKS_INFO_DESCRIPTION3 = "ui_free_bucks_info_description3";
		/// <summary>
		/// The ui free bucks info badge.
		/// </summary>
		/// 
		/// <value>The ui free bucks info badge.</value>
		public const string UI_FREE_BUCKS_INFO_DESCRIPTION_UPTO = "ui_free_bucks_info_description_upto";
		/// <summary>
		/// The ui free bucks button.
		/// </summary>
		/// 
		/// <value>The ui free bucks button.</value>
		public const string UI_FREE_BUCKS_BUTTON = "ui_free_bucks_button";
		/// <summary>
		/// The ui free bucks purchase button.
		/// </summary>
		public const string UI_ADD_CURRENCY_FREE_BUCKS_BUTTON = "ui_addcurrency_free_bucks_button";
		/// <summary>
		/// Prefix completed by appending a suffix, like UI_SHOP_TAB below. The bare value
		/// "ui_shop_bundle_title_" is not a finished key.
		/// </summary>
		public const string UI_SHOP_BUNDLE_TITLE = "ui_shop_bundle_title_";
		/// <summary>
		/// Additional text for the shop tabs
		/// ui_shop_tab_<x>
		/// </summary>
		public const string UI_SHOP_TAB = "ui_shop_tab_";
		/// <summary>
		/// Plural buster name for the "tutorial_bucks_02".
		/// </summary>
		public const string BOOSTS_NAME_PLURAL_SUPERDRONEBULLETBOMBRAINBOW = "boosts_name_plural_SuperDroneBulletBombRainbow";
		/// <summary>
		/// Plural buster name for the "tutorial_bucks_03".
		/// </summary>
		public const string BOOSTS_NAME_PLURAL_COLORSORT = "boosts_name_plural_ColorSort";
		/// <summary>
		/// Plural buster name for the boosts_name_plural_PrechargeCompanion.
		/// </summary>
		public const string BOOSTS_NAME_PLURAL_PRECHARGECOMPANION = "boosts_name_plural_PrechargeCompanion";
		/// <summary>
		/// Plural buster name for the boosts_name_plural_Hailstorm.
		/// </summary>
		public const string BOOSTS_NAME_PLURAL_HAILSTORM = "boosts_name_plural_Hailstorm";
		/// <summary>
		/// Plural buster name for the "boosts_name_plural_TileClear".
		/// </summary>
		public const string BOOSTS_NAME_PLURAL_TILECLEAR = "boosts_name_plural_TileClear";
		/// <summary>
		/// Plural buster name for the "boosts_name_plural_SuperDroneDelivery".
		/// </summary>
		public const string BOOSTS_NAME_PLURAL_SUPERDRONEDELIVERY = "boosts_name_plural_SuperDroneDelivery";
		/// <summary>
		/// Addtional lives buyer tutorials after the user bought his first lives.
		/// </summary>
		public const string UI_BUYER_TUTORIALS_FREE = "ui_buyer_tutorial_free";
		/// <summary>
		/// Boosters left buyer tutorials after the user spent his last boosters.
		/// </summary>
		public const string UI_BUYER_TUTORIALS_LIVES = "tutorial_lives_01";
		/// <summary>
		/// Title of the 'lives successful' window.
		/// </summary>
		public const string UI_LIVESADDED_PURCHASE_TUTORIAL_SUCCESSFUL_TITLE = "ui_livesadded_purchase_tutorial_successful_title";
		/// <summary>
		/// Info in the 'lives successful' window.
		/// </summary>
		public const string UI_LIVESADDED_PURCHASE_TUTORIAL_SUCCESSFUL_INFO = "ui_livesadded_purchase_tutorial_successful_info";
		/// <summary>
		/// Lives successful remember me button.
		/// </summary>
		public const string UI_LIVESADDED_PURCHASE_TUTORIAL_SUCCESSFUL_REMEMBER = "ui_livesadded_purchase_tutorial_successful_remember";
		/// <summary>
		/// Lives successful continue button. 
		/// </summary>
		public const string UI_LIVESADDED_PURCHASE_TUTORIAL_SUCCESSFUL_CONTINUE = "ui_livesadded_purchase_tutorial_successful_continue";
		/// <summary>
		/// Buyer text variant (2) for the pregame (plural) boosters.
		/// </summary>
		public const string TUTORIAL_PREGAME_BOOSTERS_PURCHASE_02 = "tutorial_pregame_boosters_purchase_02";
		/// <summary>
		/// Buyer text variant (1) for the ingame (single) boosters.
		/// </summary>
		public const string TUTORIAL_INGAME_BOOSTERS_PURCHASE_01 = "tutorial_ingame_boosters_purchase_01";
		/// <summary>
		/// Buyer text variant (2) for the ingame (single) boosters.
		/// </summary>
		public const string TUTORIAL_INGAME_BOOSTERS_PURCHASE_02 = "tutorial_ingame_boosters_purchase_02";
		/// <summary>
		/// Title of the ingame booster purchase.
		/// </summary>
		public const string UI_INGAME_BOOSTERS_PURCHASE_TUTORIAL_SUCCESSFUL_TITLE = "ui_ingame_boosters_purchase_tutorial_successful_title";
		/// <summary>
		/// Subtitle of the ingame booster purchase.
		/// </summary>
		public const string UI_INGAME_BOOSTERS_PURCHASE_TUTORIAL_SUCCESSFUL_INFO = "ui_ingame_boosters_purchase_tutorial_successful_info";
		/// <summary>
		/// 'Remember me' buton in the ingame booster purchase.
		/// </summary>
		public const string UI_INGAME_BOOSTERS_PURCHASE_TUTORIAL_SUCCESSFUL_REMEMBER = "ui_ingame_boosters_purchase_tutorial_successful_remember";
		/// <summary>
		/// Continue button in the ingame booster purchase.
		/// </summary>
		public const string UI_INGAME_BOOSTERS_PURCHASE_TUTORIAL_SUCCESSFUL_CONTINUE = "ui_ingame_boosters_purchase_tutorial_successful_continue";
		/// <summary>
		/// Title of the pregame booster purchase.
		/// </summary>
		public const string UI_PREGAME_BOOSTERS_PURCHASE_TUTORIAL_SUCCESSFUL_TITLE = "ui_pregame_boosters_purchase_tutorial_successful_title";
		/// <summary>
		/// Title of the pregame booster purchase.
		/// </summary>
		public const string UI_PREGAME_BOOSTERS_PURCHASE_TUTORIAL_SUCCESSFUL_INFO = "ui_pregame_boosters_purchase_tutorial_successful_info";
		/// <summary>
		/// 'Remember me' buton in the pregame booster purchase.
		/// </summary>
		public const string UI_PREGAME_BOOSTERS_PURCHASE_TUTORIAL_SUCCESSFUL_REMEMBER = "ui_pregame_boosters_purchase_tutorial_successful_remember";
		/// <summary>
		/// Continue button in the pregame booster purchase.
		/// </summary>
		public const string UI_PREGAME_BOOSTERS_PURCHASE_TUTORIAL_SUCCESSFUL_CONTINUE = "ui_pregame_boosters_purchase_tutorial_successful_continue";
		/// <summary>
		/// Title of the bucks purchase.
		/// </summary>
		public const string UI_BUCKS_PURCHASE_TUTORIAL_SUCCESSFUL_TITLE = "ui_bucks_purchase_tutorial_successful_title";
		/// <summary>
		/// Subtitle of the bucks purchase.
		/// </summary>
		public const string UI_BUCKS_PURCHASE_TUTORIAL_SUCCESSFUL_INFO = "ui_bucks_purchase_tutorial_successful_info";
		/// <summary>
		/// 'Remember me' buton in the bucks purchase.
		/// </summary>
		public const string UI_BUCKS_PURCHASE_TUTORIAL_SUCCESSFUL_REMEMBER = "ui_bucks_purchase_tutorial_successful_remember";
		/// <summary>
		/// Continue button in the bucks purchase.
		/// </summary>
		public const string UI_BUCKS_PURCHASE_TUTORIAL_SUCCESSFUL_CONTINUE = "ui_bucks_purchase_tutorial_successful_continue";
		/// <summary>
		/// Send request window: Title of the window.
		/// </summary>
		public const string UI_SEND_REQUESTS_TITLE = "ui_request_title";
		/// <summary>
		/// Send request window: Caption of the window. Applies to lives and friend invites.
		/// </summary>
		public const string UI_SEND_REQUESTS_INFO = "ui_request_info";
		/// <summary>
		/// Send request window: label of the button to send a invite request to friends.
		/// </summary>
		public const string UI_SEND_REQUESTS_BUTTON_INVITE = "ui_request_button_invite";
		/// <summary>
		/// Send request window: label of the button to send a life request to friends.
		/// </summary>
		public const string UI_SEND_REQUESTS_BUTTON_ASK_FOR_LIFES = "ui_request_button_lives";
		/// <summary>
		/// Buyer text variant 1 for bucks.
		/// </summary>
		public const string TUTORIAL_BUCKS_01 = "tutorial_bucks_01";
		/// <summary>
		/// Buyer text variant 2 for bucks.
		/// </summary>
		public const string TUTORIAL_BUCKS_02 = "tutorial_bucks_02";
		/// <summary>
		/// Buyer text variant 3 for bucks.
		/// </summary>
		public const string TUTORIAL_BUCKS_03 = "tutorial_bucks_03";
		/// <summary>
		/// Flat text that is shown on the locked HS popover cards, this text also serves as a prefix for the episode summary popover.
		/// </summary>
		public const string UI_EPILOGUE_INFO = "ui_epilogue_info_";
		/// <summary>
		/// Special text that is shown for the player's current highscore when an episode is locked.
		/// </summary>
		public const string UI_EPILOGUE_INFO_LOCKED = "ui_epilogue_info_locked";
		/// <summary>
		/// The title for the episode summary popover.
		/// </summary>
		public const string UI_EPILOGUE_TITLE = "ui_epilogue_title";
		/// <summary>
		/// A brief frame story to reward the user with the completion of the hard mode of an episode, promoting the episode's collections.
		/// </summary>
		/// 
		/// <value>The user interface epilogue collection info.</value>
		public const string UI_EPILOGUE_COLLECTION_INFO = "ui_epilogue_collection_info";
		/// <summary>
		/// The button text for closing the episode summary popup.
		/// </summary>
		/// 
		/// <value>The user interface epilogue button.</value>
		public const string UI_EPILOGUE_BUTTON = "ui_epilogue_button";
		/// <summary>
		/// Button of the collection reward info. The value sits under "ui_collections_rewardinfo_",
		/// next to UI_COLLECTIONS_REWARDINFO_REWARDRECEIVED.
		/// </summary>
		public const string UI_COLLECTIONS_REWARDINFO_BUTTON = "ui_collections_rewardinfo_button";
		/// <summary>
		/// Displayed when player didn't collect all cards.
		/// </summary>
		public const string UI_COLLECTIONS_REWARD_EPILOGUE_INFO = "ui_collections_reward_epilogue_info";
		/// <summary>
		/// DB Popup first initial title
		/// </summary>
		/// 
		/// <value>The ui hardmode unlockedinitial title.</value>
		public const string UI_HARDMODE_UNLOCKED_INITIAL_TITLE = "ui_hardmode_unlocked_title";
		/// <summary>
		/// DB Popup first initial message above the "free cards"
		/// </summary>
		/// 
		/// <value>The ui hardmode unlockedinitial info.</value>
		public const string UI_HARDMODE_UNLOCKED_INITIAL_INFO = "ui_hardmode_unlocked_info";
		/// <summary>
		/// DB Popup first initial headline at the top of "free cards" version of the popup
		/// </summary>
		/// 
		/// <value>The ui hardmode unlockedinitial title.</value>
		public const string UI_HARDMODE_UNLOCKED_REWARDS_TITLE = "ui_hardmode_unlocked_rewardsinfo_title";
		/// <summary>
		/// DB Popup first initial message for the cards
		/// </summary>
		/// 
		/// <value>The ui hardmode unlockedinitial reward collection.</value>
		public const string UI_HARDMODE_UNLOCKED_REWARDS_COLLECTIONS = "ui_hardmode_unlocked_rewardsinfo_collections";
		/// <summary>
		/// DB Popup first initial message for the badges
		/// </summary>
		/// 
		/// <value>The ui hardmode unlockedinitial reward badges.</value>
		public const string UI_HARDMODE_UNLOCKED_REWARDS_BADGES = "ui_hardmode_unlocked_rewardsinfo_badges";
		/// <summary>
		/// DB Popup first initial message for the life refill
		/// </summary>
		/// 
		/// <value>The ui hardmode unlockedinitial reward dailybar.</value>
		public const string UI_HARDMODE_UNLOCKED_REWARDS_DAILYBAR = "ui_hardmode_unlocked_rewardsinfo_dailybar";
		/// <summary>
		/// DB Popup first initial message below the reward (mod of previous)
		/// </summary>
		/// 
		/// <value>The ui hardmode unlocked initial extra info.</value>
		public const string UI_HARDMODE_UNLOCKED_INITIAL_EXTRA_INFO = "ui_hardmode_unlocked_info_extra";
		/// <summary>
		/// Too long to copy: DB Popup first initial Start button message
		/// </summary>
		/// 
		/// <value>The ui hardmode unlocked initial start button.</value>
		public const string UI_HARDMODE_UNLOCKED_INITIAL_START_BUTTON = "ui_hardmode_unlocked_button";
		/// <summary>
		/// DB Popup re entering popup after reaching the same highscore title when you already receved the rewards
		/// </summary>
		/// 
		/// <value>The ui hardmode unlocked higher title.</value>
		public const string UI_HARDMODE_UNLOCKED_HIGHER_TITLE = "ui_hardmode_completed_title";
		/// <summary>
		/// DB Popup re entering popup: badge title for didn't collect everything scenario
		/// </summary>
		/// 
		/// <value>The ui hardmode unlocked higher badge reward.</value>
		public const string UI_HARDMODE_UNLOCKED_HIGHER_BADGE_REWARD = "ui_hardmode_completed_info";
		/// <summary>
		/// DB Popup re entering popup: Final caption for both scenarios. "collect a lot! blha blah" or "higher score and collect more"
		/// </summary>
		/// 
		/// <value>The ui hardmode unlocked higher caption.</value>
		public const string UI_HARDMODE_UNLOCKED_HIGHER_CAPTION = "ui_hardmode_completed_info_extra";
		/// <summary>
		/// DB Popup re entering popup: Start Button
		/// </summary>
		/// 
		/// <value>The ui hardmode unlocked higher start button.</value>
		public const string UI_HARDMODE_UNLOCKED_HIGHER_START_BUTTON = "ui_hardmode_completed_button_restart";
		/// <summary>
		/// DB Popup re entering popup: Return Button
		/// </summary>
		/// 
		/// <value>The ui hardmode unlocked higher return button.</value>
		public const string UI_HARDMODE_UNLOCKED_HIGHER_RETURN_BUTTON = "ui_hardmode_completed_button_return";
		/// <summary>
		/// Popup for re configuring the DB --> same highscore, but haven claimed all rewards
		/// </summary>
		/// 
		/// <value>The ui hardmode unlocked reminder title.</value>
		public const string UI_HARDMODE_UNLOCKED_REMINDER_TITLE = "ui_hardmode_restart_title";
		/// <summary>
		/// DB Popup re configuration popup: wait you need to collect more to get the full rewards
		/// </summary>
		/// 
		/// <value>The ui hardmode unlocked reminder info.</value>
		public const string UI_HARDMODE_UNLOCKED_REMINDER_INFO = "ui_hardmode_restart_info";
		/// <summary>
		/// DB Popup re configuration popup: consider that you will now not get your secret mode/episode etc.
		/// </summary>
		/// 
		/// <value>The ui hardmode unlocked reminder caption.</value>
		public const string UI_HARDMODE_UNLOCKED_REMINDER_CAPTION = "ui_hardmode_restart_info_extra";
		/// <summary>
		/// DB Popup re configuration popup: "OK CONTINUE PLAYING"
		/// </summary>
		/// 
		/// <value>The ui hardmode unlocked reminder start button.</value>
		public const string UI_HARDMODE_UNLOCKED_REMINDER_START_BUTTON = "ui_hardmode_restart_button_restart";
		/// <summary>
		/// DB Popup re configuration popup: "CLOSE POPUP, PICK UP REWARDS"
		/// </summary>
		/// 
		/// <value>The ui hardmode unlocked reminder return button.</value>
		public const string UI_HARDMODE_UNLOCKED_REMINDER_RETURN_BUTTON = "ui_hardmode_restart_button_return";
		/// <summary>
		/// DB Hud button/overlay label saying: "goto hardmode from regular mode"
		/// </summary>
		/// 
		/// <value>The ui hardmode hud button switch button.</value>
		public const string UI_HARDMODE_HUD_SWITCH_BUTTON = "ui_hardmode_hud_switch_button";
		/// <summary>
		/// DB Hud design differs to the lines under the label
		/// </summary>
		/// 
		/// <value>The ui hardmode HUD switch button goto.</value>
		public const string UI_HARDMODE_HUD_SWITCH_BUTTON_GOTO = "ui_hardmode_hud_switch_button_goto";
		/// <summary>
		/// DB Hud button/overlay label applicable for the regular mode when hardmode is selectable
		/// </summary>
		/// 
		/// <value>The ui regularmode hud switch button.</value>
		public const string UI_REGULAR_MODE_HUD_SWITCH_BUTTON = "ui_regularmode_hud_switch_button";
		/// <summary>
		/// DB Hud design differs to the lines under the label
		/// </summary>
		/// 
		/// <value>The ui regularmode hud switch button goto.</value>
		public const string UI_REGULAR_MODE_HUD_SWITCH_BUTTON_GOTO = "ui_regularmode_hud_switch_button_goto";
		/// <summary>
		/// DB popup when you just completed each level for the first time: "Congratulations, you completed all levels"
		/// </summary>
		/// 
		/// <value>The ui regularmode completed title.</value>
		public const string UI_REGULAR_MODE_COMPLETED_TITLE = "ui_regularmode_completed_title";
		/// <summary>
		/// DB popup when you just completed each level for the first time
		/// </summary>
		/// 
		/// <value>The ui regularmode completed info.</value>
		public const string UI_REGULAR_MODE_COMPLETED_INFO = "ui_regularmode_completed_info";
		/// <summary>
		/// DB popup when you just completed each level for the first time: "Collect more in the hard mode and unlock new hardmode secret"
		/// </summary>
		/// 
		/// <value>The ui regularmode completed galleryunlock.</value>
		public const string UI_REGULAR_MODE_COMPLETED_GALLERY_UNLOCK = "ui_regularmode_completed_galleryunlock";
		/// <summary>
		/// DB popup when you just completed each level for the first time: Awesome indeed!
		/// </summary>
		/// 
		/// <value>The ui regularmode completed button.</value>
		public const string UI_REGULAR_MODE_COMPLETED_BUTTON = "ui_regularmode_completed_button";
	}
}
