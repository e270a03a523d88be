/*
 * Defines the abstract player model for a slot-style game. Protected fields hold coins, crystals,
 * experience, level, bets, extra marks, free spins and reward timers, and virtual get, set and
 * update methods expose them so a subclass can override any of them to keep the value elsewhere.
 * The base versions only change the in-memory fields and mostly return the new value. Static
 * events, with static helpers that raise them only when someone is subscribed, let any caller tell
 * every listener about a change, whichever instance made it. String keys name the PlayerPrefs
 * entries that reset and subclasses read and write.
 */
using System;




using UnityEngine;



public abstract class Player

{

    public const int LEVEL_5 = 5;

    public const int LEVEL_10 = 10;

    public const int LEVEL_15 = 15;

    public const int LEVEL_20 = 20;

    #region Keys

    /// <summary>
    /// PlayerPrefs keys. In this class only reset uses them, while PlayerMobile stores each
    /// persisted value under them. Renaming a string leaves any data saved under the old name
    /// unread.
    /// </summary>
    public const string KEY_EXPERIENCE = "EXPERIENCE";

    public const string KEY_CRYSTALS = "CRYSTALS";

    public const string KEY_MONETS = "MONETS";

    public const string KEY_DAYS_NOT_USE_ALL_REWOARDED = "DAYS_NOT_USE_ALL_REWOARDED";

    public const string KEY_REWOARDED_COUNT = "REWOARDED_COUNT";

    public const string KEY_LEVEL = "LEVEL";

    public const string KEY_NUM_BETS = "NUM_BETS";

    public const string KEY_NEXT_BONUS_TIME = "NEXT_BONUS_TIME";

    public const string KEY_NEXT_WHEEL_TIME = "NEXT_WHEEL_TIME";

    public const string KEY_NEXT_REWARDED_TIME = "NEXT_REWARDED_TIME";

    public const string KEY_TOTAL_BETS = "TOTAL_BETS";

    public const string KEY_TOTAL_WINS = "TOTAL_WINS";

	public const string KEY_EXTRA_WILD_COUNT = "EXTRA_WILD_COUNT";

    public const string KEY_EXTRA_SCATTER_COUNT = "EXTRA_SCATTER_COUNT";

    public const string KEY_EXTRA_BONUS_COUNT = "EXTRA_BONUS_COUNT";

    public const string KEY_FREE_SPINS_COUNT = "FREE_SPINS_COUNT";

    public const string KEY_LAST_BET = "LAST_BET";

    public const string KEY_PLAY_TIMES = "PLAY_TIMES";

    public const string KEY_BUY_TIMES = "BUY_TIMES";

    public const string KEY_LAST_BET_LINES = "LAST_BET_LINES";

    public const string KEY_FIRST_PAY_TIMER_EXPIRE = "FIRST_PAY_TIMER_EXPIRE";

    public const string KEY_BOOST_COUNTER = "BOOST_COUNTER";

    public const string KEY_WHEEL_PURCHASE_BONUS = "WHEEL_PURCHASE_BONUS";

    #endregion



    public static readonly string AD_EVERY_SPIN = "SpinAmount";

    public static readonly string AD_SPIN_TYPE = "AdType";

    public static readonly string STATIC_ADS = "StaticAds";

    public static readonly string VIDEO_ADS = "VideoAds";

    public static readonly string REWARDED_VIDEO_ADS = "RewardedVideoAds";

    public static readonly string LOBBY_INTERSTITIAL_CHANCE = "LobbyInterstitialChance";

    public static readonly string LOBBY_INTERSTITIAL = "LobbyInterstitial";



    /// <summary>
    /// The events are static, so one subscription hears changes raised by any Player instance, and
    /// raising them needs no instance at all.
    /// </summary>
    public static event EventInt onLevelUpdated;

    public static event EventInt onLinesCountUpdated;

    public static event EventInt onFreeSpinCountChanged;

    public static event EventExtraMark onExtraMarksCountChanged;

    public static event Event onPlayerStateChanged;

    public static event EventFloatFloat onPlayerExperienceChanged;

    public static event EventFloatFloat onPlayerMoneyChanged;

    public static event EventFloatFloat onPlayerBetChanged;

    public static event EventIntInt onCrystalsCountChanged;

    public static event Event onBoostChanged;

    public static event EventPurchase onPurchase;



    public Player m_player;



    public static void UpdateLevelEvent(int lvl)

    {

        // The null check skips raising when nobody is subscribed, since invoking a null delegate
        // would throw. Every raise helper below follows the same pattern.
        if (onLevelUpdated != null)

            onLevelUpdated(lvl);



    }



    public static void UpdateLinesCountEvent(int count)

    {

        if (onLinesCountUpdated != null)

            onLinesCountUpdated(count);

    }



    public static void UpdateFreeSpinCountEvent(int count)

    {

        if (onFreeSpinCountChanged != null)

            onFreeSpinCountChanged(count);

    }



    public static void ExtraMarksCountChangedEvent(EExtraMarkType markType, int count)

    {

        if (onExtraMarksCountChanged != null)

            onExtraMarksCountChanged(markType, count);

    }



    public static void PlayerStateChanged()

    {

        if (onPlayerStateChanged != null)

            onPlayerStateChanged();

    }

    

    /// <summary>
    /// Both the old and new totals are passed so listeners can work out the change. For example,
    /// (10, 15) means 5 crystals were added.
    /// </summary>
    public static void CrystalsCountChanged(int oldValue, int newValue)

    {

        if (onCrystalsCountChanged != null)

            onCrystalsCountChanged(oldValue, newValue);

    }



    public static void BoostChanged()

    {

        if (onBoostChanged != null)

            onBoostChanged();

    }



    public static void PurchaseEvent(string sku)

    {

        if (onPurchase != null)

            onPurchase(sku);

    }



    public static void ExperienceChanged(float oldValue, float newValue)

    {

        if (onPlayerExperienceChanged != null)

            onPlayerExperienceChanged(oldValue, newValue);

    }



    public static void MoneyChanged(float oldValue, float newValue)

    {

        if (onPlayerMoneyChanged != null)

            onPlayerMoneyChanged(oldValue, newValue);

    }



    public static void BetChanged(float oldValue, float newValue)

    {

        if (onPlayerBetChanged != null)

            onPlayerBetChanged(oldValue, newValue);

    }





    /// <summary>
    /// EventInt carries a single int and is shared by the level, lines-count and free-spin events,
    /// so its parameter name does not say which value arrives.
    /// </summary>
    public delegate void EventInt(int level);

    public delegate void EventExtraMark(EExtraMarkType markType, int count);

    public delegate void EventIntInt(int oldValue, int newValue);

    public delegate void Event();

    public delegate void EventFloatFloat(float oldValue, float newValue);

    public delegate void EventPurchase(string sku);

    #region Variables

    /// <summary>
    /// Backing fields for the base implementation. PlayerMobile overrides the matching methods to
    /// use PlayerPrefs, and none of those overrides read or write these fields.
    /// </summary>
    protected DateTime m_next_bonus_time;

	protected DateTime m_next_wheel_time;

    protected DateTime m_next_reworded_time;

    protected float m_monets;

    protected int m_days_not_use_all_rewarded;

	protected int m_crystals;

	protected float m_experience;

    protected int m_wild_count;

    protected int m_bonus_count;

    protected int m_boost_counter;

    protected int m_scatter_count;

    protected int m_free_spins_count;

    protected float m_last_bet;

	protected int m_num_bets;

    protected int m_play_times;

    protected int m_buy_times;

    protected int m_wheel_purchase_bonus;

    protected DateTime m_first_purchase_timer;



    protected float m_total_bets;

    protected float m_total_wins;

    #endregion



    #region private

    /// <summary>
    /// This starts at 1, as do the rewarded count and level below. reset_rewoarded_count returns
    /// the count to this same starting value.
    /// </summary>
    protected int m_last_bet_lines = 1;



    protected int m_rewoarded_count = 1;



    protected int m_level = 1;

    #endregion



    /// <summary>
    /// Stores the value unchecked. The PlayerMobile override also persists it and raises the
    /// lines-count event only when the value actually changes.
    /// </summary>
    public virtual void set_last_bet_lines(int lines)

    {

        m_last_bet_lines = lines;

    }



    public virtual int get_last_bet_lines()

    {

        return m_last_bet_lines;

    }



    //======================================================== Player data ============================================================

    /// <summary>

    /// Инициализация плеера

    /// </summary>

    public virtual void init(EventHandler callback)

    {

        // Completes at once with a null sender and null args and loads nothing, so callback must
        // be non-null here. The PlayerMobile override checks it before calling.
        callback(null, null);

    }

    /// <summary>

    /// Перезапись сейва плеера.

    /// </summary>

    private void reset()

    {

        // Writes defaults straight to PlayerPrefs: 0 experience, 5000 coins, level 1, rewarded
        // count 1 and zeroed counters. These match the values PlayerMobile.init seeds for missing
        // keys.
        PlayerPrefs.SetFloat(KEY_EXPERIENCE, 0);

        PlayerPrefs.SetFloat(KEY_MONETS, 5000);

        PlayerPrefs.SetInt(KEY_LEVEL, 1);

        PlayerPrefs.SetInt(KEY_DAYS_NOT_USE_ALL_REWOARDED, 0);

        PlayerPrefs.SetInt(KEY_REWOARDED_COUNT, 1);

        PlayerPrefs.SetInt(KEY_NUM_BETS, 0);

        PlayerPrefs.SetInt(KEY_EXTRA_WILD_COUNT, 0);

        PlayerPrefs.SetInt(KEY_EXTRA_BONUS_COUNT, 0);

        PlayerPrefs.SetInt(KEY_EXTRA_SCATTER_COUNT, 0);

        PlayerPrefs.SetInt(KEY_FREE_SPINS_COUNT, 0);

        // This call is virtual. On a PlayerMobile it writes the bonus-time key and starts the
        // bonus timer, while the base version only sets the field.
        reset_next_bonus_time();

        // The starting bet is whatever GameData.min_bet returns for level 1.
        PlayerPrefs.SetFloat(KEY_LAST_BET, GameData.min_bet(1));



        PlayerPrefs.SetInt(KEY_PLAY_TIMES, 0);

        // Save flushes all the writes above in one go, so they persist even if the app stops
        // before Unity's own save.
        PlayerPrefs.Save();

    }

    public virtual int get_boost_counter()

    {

        return m_boost_counter;

    }



    public virtual void set_boost_counter(int value)

    {

        m_boost_counter = value;

    }



    public virtual int get_crystals_count()

    {

        return m_crystals;

    }



    public virtual void update_crystals_count(int value)

    {

        // Adds a signed delta, so a negative value spends crystals. The base version raises no
        // event.
        m_crystals += value;

    }



    #region Time Rewarded

    /// <summary>

    /// Получить время следующего родарка на запздывание получения бонуса

    /// </summary>

    public virtual DateTime get_next_bonus_time()

    {

        return m_next_bonus_time;

    }

	public virtual DateTime get_next_wheel_time()

	{

		return m_next_wheel_time;

	}

    public virtual DateTime get_next_reworded_time()

    {

        return m_next_reworded_time;

    }



    /// <summary>

    /// Перезапись время бонуса

    /// </summary>

    public virtual void reset_next_wheel_time()

    {

        // The wheel interval is 24 hours of local time from DateTime.Now. For example, a reset at
        // 10:00 makes the wheel due at 10:00 the next day.
        m_next_wheel_time = DateTime.Now.AddHours(24);

    }



    /// <summary>

    /// Перезапись времени следующего бонуса

    /// </summary>

    public virtual void reset_next_bonus_time()

    {

        // The bonus interval is 3 hours, so a reset at 10:00 gives 13:00.
        m_next_bonus_time = DateTime.Now.AddHours(3);

    }



    /// <summary>

    /// Перезаписать время следующего заработка

    /// </summary>

    public virtual void reset_next_reworded_time()

    {

        // Uses the same 24-hour interval as the wheel, but for the rewarded timer.
        // init_reworded_time sets the same value to the current moment instead.
        m_next_reworded_time = DateTime.Now.AddHours(24);

    }



    /// <summary>

    /// Сбросить следующее вознагрождение

    /// </summary>

    public virtual void reset_rewoarded_count()

    {

        // Returns the count to 1, its starting value, not to 0.
        m_rewoarded_count = 1;

    }



    /// <summary>

    /// Обнулить дни

    /// </summary>

    public virtual void reset_days_not_use_all_rewarded()

    {

        m_days_not_use_all_rewarded = 0;

    }



    /// <summary>

    /// Инициализировать таймер странного подарка

    /// </summary>

    public virtual void init_reworded_time()

    {

        // Sets the rewarded time to now rather than 24 hours ahead, so the first rewarded time is
        // not pushed into the future.
        m_next_reworded_time = DateTime.Now;

    }



    #endregion Time Rewareded

    /// <summary>

    /// Обновить состояние монет

    /// </summary>

    /// <param name="value">на сколько они должны поменяться</param>

    public virtual float update_monets(float value)

    {

        // Signed delta: a positive value adds winnings and a negative value spends. The new
        // balance is returned, so callers need not call get_monets afterwards.
        m_monets += value;

        return m_monets;



    }

    /// <summary>

    /// Обновить сколько раз запорлучал приз

    /// </summary>

    public virtual int update_rewoarded_count()

    {

        // Increments by one and returns the result. From the starting value of 1, the first call
        // returns 2.
        m_rewoarded_count++;

        return m_rewoarded_count;

    }

    /// <summary>

    /// Обновить количество недотяпанных дней

    /// </summary>

    /// <param name="value">на сколько они должны поменяться</param>

    public virtual int update_days_not_use_all_rewarded(int value)

    {

        // Signed delta. The running total is returned so the caller can test it immediately.
        m_days_not_use_all_rewarded += value;

        return m_days_not_use_all_rewarded;



    }

    /// <summary>

    /// Купить что либо

    /// </summary>

    /// <param name="pack_name">id пака</param>

    public virtual void buy(string pack_name)

    {

    }

    /// <summary>

    /// Сколько раз прошелочался?

    /// </summary>

    public virtual int get_rewoarded_count()

    {

        return m_rewoarded_count;

    }

    /// <summary>

    /// Получить количество денег игрока

    /// </summary>

    public virtual float get_monets()

    {

        return m_monets;

    }

    /// <summary>

    /// Получить количество недотяпанных дней

    /// </summary>

    public virtual int get_days_not_use_all_rewarded()

    {

        return m_days_not_use_all_rewarded;

    }

    /// <summary>

    /// Округлить деньги игрока

    /// </summary>

    public virtual void ceil_monets()

    {

        // Rounds up to a whole coin: 12.3 becomes 13 and 12.0 stays 12. Negative balances move
        // toward zero, so -2.5 becomes -2.
        m_monets = Mathf.Ceil(m_monets);

    }

    /// <summary>

    /// Обновить экспирианс

    /// </summary>

    public virtual float  update_experience(float value)
    {

        // Adds to the running experience and returns the new total. Unlike the PlayerMobile
        // override, the base version raises no experience event.
        m_experience += value;

        return m_experience;

    }

    #region Reports

    /// <summary>

    /// Текущий экспирианс

    /// </summary>

    public virtual float get_experience()

    {

        return m_experience;

    }



    /// <summary>

    /// Получить весь экспирианс

    /// </summary>

    public virtual float get_total_expirience()

    {

        // Adds the experience gained inside the current level to the value
        // GameData.experience_on_level returns for that level, so the result depends on get_level.
        // Any override of get_level changes it too.
        return m_experience + GameData.experience_on_level(get_level());

    }



    /// <summary>

    /// Обновить уровень

    /// </summary>

    public virtual int update_level()

    {

        // The level only ever steps up by one. The level event carries the new level, so listeners
        // update without polling.
        m_level++;

        UpdateLevelEvent(m_level);

        return m_level;

    }



    /// <summary>

    /// Получить уровень

    /// </summary>

    public virtual int get_level()

    {

        return m_level;

    }



    /// <summary>

    /// Получить количество cердец

    /// </summary>

    public virtual int get_extra_wild_count()

    {

        return m_wild_count;

    }



    /// <summary>

    /// Обновить количество сердец

    /// </summary>

    internal virtual int update_extra_wild_count(int count)

    {

        // Adds the signed count, then tells listeners the new total through
        // onExtraMarksCountChanged, tagged with the wild mark type. The bonus and scatter versions
        // below do the same with their own type.
        m_wild_count += count;

        if (onExtraMarksCountChanged != null)

            onExtraMarksCountChanged(EExtraMarkType.wild, m_wild_count);

        return m_wild_count;

    }

    /// <summary>

    /// Получить количество бонусов

    /// </summary>

    public virtual int get_extra_bonus_count()

    {

        return m_bonus_count;

    }



    /// <summary>

    /// Обновить количество бонусов

    /// </summary>

    internal virtual int update_extra_bonus_count(int count)

    {

        m_bonus_count += count;

        if (onExtraMarksCountChanged != null)

            onExtraMarksCountChanged(EExtraMarkType.bonus, m_bonus_count);

        return m_bonus_count;

    }



    /// <summary>

    /// Получить количество скатера

    /// </summary>

    public virtual int get_extra_scatter_count()

    {

        return m_scatter_count;

    }



    /// <summary>

    /// Обновить количество скаттера

    /// </summary>

    internal virtual int update_extra_scatter_count(int count)

    {

        m_scatter_count += count;

        if (onExtraMarksCountChanged != null)

            onExtraMarksCountChanged(EExtraMarkType.scatter, m_scatter_count);

        return m_scatter_count;

    }

    /// <summary>

    /// Получить количество бесплатных спинов

    /// </summary>

    public virtual int get_free_spins_count()

    {

        return m_free_spins_count;

    }



    /// <summary>

    /// Установить количество бесплатных прокруток

    /// </summary>

    internal virtual void set_free_spins_count(int count)

    {

        // Overwrites rather than adds. Unlike the mark counters, the base setter raises no event,
        // while PlayerMobile's override does.
        m_free_spins_count = count;

    }



    /// <summary>

    /// Получить последнюю ставку

    /// </summary>

    public virtual float get_last_bet()

    {

        return m_last_bet;

    }



    /// <summary>

    /// Установить последнюю ставку

    /// </summary>

    public virtual void set_last_bet(float bet)

    {

        // The base setter raises no bet event. PlayerMobile's override reports the previous and
        // new bet.
        m_last_bet = bet;

    }



    /// <summary>

    /// Получить количество ставок

    /// </summary>

    public virtual int num_bets()

    {

        return m_num_bets;

    }



    /// <summary>

    /// Обновить количество ставок

    /// </summary>

    public virtual int update_num_bets(int value)

    {

        // Signed delta added to the bet count, with the new count returned.
        m_num_bets += value;

        return m_num_bets;

    }



    public virtual int play_times()

    {

        return m_play_times;

    }



    public virtual int buy_times()

    {

        return m_buy_times;

    }



    public virtual int update_play_times()

    {

        // Increments and returns in one expression, so a stored 4 becomes 5 and 5 is returned.
        return m_play_times += 1;

    }



    internal virtual float get_bonus_coins()

    {

        // Simply returns GameData.museum_bonus(). Nothing here depends on this player's fields.
        return GameData.museum_bonus();

    }



    internal virtual int get_wheel_purchase_bonus()

    {

        return m_wheel_purchase_bonus;

    }



    internal virtual void set_wheel_purchase_bonus(int value)

    {

        m_wheel_purchase_bonus = value;

    }



    internal virtual DateTime get_first_pay_timer()

    {

        return m_first_purchase_timer;

    }



	internal virtual void reset_first_pay_timer()
	{
		// Moves the timer 36*60 = 2160 minutes, i.e. 36 hours, into the past. PlayerMobile creates
		// the timer 36 hours ahead on first read, so this puts it the same span behind now.
		m_first_purchase_timer = DateTime.Now.AddMinutes(-36*60);
	}
    #endregion



    #region Total Bets/Wins



    internal virtual float get_total_bets()

    {

        return m_total_bets;

    }



    internal virtual void update_total_bets(float value)

    {

        // Accumulates a signed amount into the lifetime bet total. update_total_wins below does
        // the same for winnings.
        m_total_bets += value;

    }



    internal virtual float get_total_wins()

    {

        return m_total_wins;

    }



    internal virtual void update_total_wins(float value)

    {

        m_total_wins += value;

    }

    #endregion

}
