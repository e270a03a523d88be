/*
 * Concrete player that keeps its values in Unity PlayerPrefs instead of the base class fields, so
 * progress survives restarts. init must run first: it writes a default for each missing key,
 * because several getters here read without a fallback and would otherwise see 0 or fail to parse.
 * Most setters and updates read the stored value, write the new one, call PlayerPrefs.Save, then
 * raise the matching static event from Player, passing the old and new values where the event
 * takes both. Timer resets store the target DateTime as a string and start the matching
 * TimerManager timer.
 */
using System;
using UnityEngine;


public class PlayerMobile : Player
{
    public override void init(EventHandler callback)
    {

        // Only missing keys are seeded, so saved progress is never overwritten on later launches.
        // A new player starts with 0 experience, 5000 coins, level 1 and 10 crystals.
        if (!PlayerPrefs.HasKey (KEY_EXPERIENCE))
        {
			PlayerPrefs.SetFloat (KEY_EXPERIENCE, 0);
        }
        if (!PlayerPrefs.HasKey (KEY_MONETS))
        {
			PlayerPrefs.SetFloat (KEY_MONETS, 5000);
        }
        if (!PlayerPrefs.HasKey (KEY_REWOARDED_COUNT))
        {
            PlayerPrefs.SetInt(KEY_REWOARDED_COUNT, 1);
        }
        if (!PlayerPrefs.HasKey (KEY_DAYS_NOT_USE_ALL_REWOARDED))
        {
            PlayerPrefs.SetInt(KEY_DAYS_NOT_USE_ALL_REWOARDED, 0);
        }
		// get_level reads KEY_LEVEL with no fallback, so a stored 0 is also repaired to 1. The
		// level event announces the starting level to listeners.
		if (!PlayerPrefs.HasKey (KEY_LEVEL) || get_level() == 0)
        {
			PlayerPrefs.SetInt (KEY_LEVEL, 1);
			UpdateLevelEvent (1);
        }
		if (!PlayerPrefs.HasKey (KEY_NUM_BETS))
        {
			PlayerPrefs.SetInt (KEY_NUM_BETS, 0);
        }
		// Each timer setter writes and saves its own key and starts its timer. The bonus starts 3
		// hours ahead, the wheel 24 hours ahead, and the rewarded time at now.
		if (!PlayerPrefs.HasKey (KEY_NEXT_BONUS_TIME))
        {
			reset_next_bonus_time ();
        }
        if(!PlayerPrefs.HasKey(KEY_NEXT_WHEEL_TIME))
        {
            reset_next_wheel_time();
        }
        if (!PlayerPrefs.HasKey (KEY_NEXT_REWARDED_TIME))
        {
            init_reworded_time();
        }
        if (!PlayerPrefs.HasKey (KEY_EXTRA_WILD_COUNT))
        {
            PlayerPrefs.SetInt (KEY_EXTRA_WILD_COUNT, 0);
        }
        if (!PlayerPrefs.HasKey (KEY_EXTRA_SCATTER_COUNT))
        {
            PlayerPrefs.SetInt (KEY_EXTRA_SCATTER_COUNT, 0);
        }
        if (!PlayerPrefs.HasKey (KEY_EXTRA_BONUS_COUNT))
        {
            PlayerPrefs.SetInt (KEY_EXTRA_BONUS_COUNT, 0);
        }
        if (!PlayerPrefs.HasKey (KEY_FREE_SPINS_COUNT))
        {
            PlayerPrefs.SetInt (KEY_FREE_SPINS_COUNT, 0);
        }
        if(!PlayerPrefs.HasKey(KEY_LAST_BET))
        {
            PlayerPrefs.SetFloat(KEY_LAST_BET, GameData.min_bet(1));
        }

        if(!PlayerPrefs.HasKey(KEY_PLAY_TIMES))
        {
            PlayerPrefs.SetInt(KEY_PLAY_TIMES, 0);
        }
        if (!PlayerPrefs.HasKey(KEY_CRYSTALS))
        {
            PlayerPrefs.SetInt(KEY_CRYSTALS, 10);
        }
        // One Save flushes every default written above before the callback runs, so code in the
        // callback can read any of them.
        PlayerPrefs.Save ();
        // Unlike the base version, a null callback is allowed here.
        if (callback != null)
        {
            callback(null, null);
        }
    }

    public override int get_boost_counter()
	{
		// Falls back to 0 because init does not seed this key.
		return PlayerPrefs.GetInt (KEY_BOOST_COUNTER, 0);
	}

    public override void  set_boost_counter(int value)
	{
		PlayerPrefs.SetInt (KEY_BOOST_COUNTER, value);
		PlayerPrefs.Save ();

		BoostChanged ();
	}

	public override int get_crystals_count()
	{
		return PlayerPrefs.GetInt (KEY_CRYSTALS, 0);
	}

	public override void update_crystals_count(int value)
	{
		// Reads the stored count first so the event can report both values. For example, 10 stored
		// plus -3 writes 7 and raises (10, 7), followed by the general state-changed event.
		int oldValue = get_crystals_count ();
		int newValue = oldValue + value;
		PlayerPrefs.SetInt (KEY_CRYSTALS, newValue);
		PlayerPrefs.Save ();

		CrystalsCountChanged (oldValue, newValue);
		PlayerStateChanged ();
	}

    public override void set_last_bet_lines(int lines)
    {
		// The old value is read before writing so the lines event fires only on a real change.
		// Setting the same count again still saves but raises nothing.
		int oldValue = get_last_bet_lines ();
        PlayerPrefs.SetInt(KEY_LAST_BET_LINES, lines);
        PlayerPrefs.Save();

        if (oldValue != lines)
        {
            UpdateLinesCountEvent(lines);
        }
    }

    public override int get_last_bet_lines()
    {
        // Until lines are set, the default is GameData.max_lines for the current level, so it
        // follows the level rather than staying at 1.
        return PlayerPrefs.GetInt(KEY_LAST_BET_LINES, GameData.max_lines(get_level()));
    }

    public override DateTime get_next_bonus_time()
    {
        // Times are stored as the decimal string of DateTime.ToBinary, which also keeps the
        // DateTime kind. A missing key yields an empty string, and Convert.ToInt64 throws on that,
        // which is why init seeds all three timers.
        return DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(KEY_NEXT_BONUS_TIME)));
    }
    public override DateTime get_next_wheel_time()
    {
        return DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(KEY_NEXT_WHEEL_TIME)));
    }

    public override DateTime get_next_reworded_time()
    {
        return DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(KEY_NEXT_REWARDED_TIME)));
    }

    public override void reset_next_bonus_time()
    {
        // The target is saved before TimerManager starts the bonus timer, so anything the timer
        // reads through get_next_bonus_time already sees the new value.
        PlayerPrefs.SetString (KEY_NEXT_BONUS_TIME, DateTime.Now.AddHours (3).ToBinary ().ToString ());
        PlayerPrefs.Save ();

        TimerManager.TimerStart (ETimer.bonus);
    }
    public override void reset_next_wheel_time()
    {
        PlayerPrefs.SetString(KEY_NEXT_WHEEL_TIME, DateTime.Now.AddHours(24).ToBinary().ToString());
        PlayerPrefs.Save();

        TimerManager.TimerStart(ETimer.wheel_of_fortune);
    }

    public override void init_reworded_time()
    {
        // Stores the current moment as the rewarded target and starts the same ETimer.rewarded
        // timer that reset_next_reworded_time uses.
        PlayerPrefs.SetString(KEY_NEXT_REWARDED_TIME, DateTime.Now.ToBinary().ToString());
        PlayerPrefs.Save();
        TimerManager.TimerStart(ETimer.rewarded);
    }

    public override void reset_next_reworded_time()
    {
        PlayerPrefs.SetString(KEY_NEXT_REWARDED_TIME, DateTime.Now.AddHours(24).ToBinary().ToString());
        PlayerPrefs.Save();
        TimerManager.TimerStart(ETimer.rewarded);
    }

    public override void buy(string pack_name)
    {
        // The price manager processes the pack first. The purchase count, read with a default of
        // 0, is then incremented and saved, and finally the purchase and state events fire.
        GameConfData.Instance.m_priceManager.BuyProccess(pack_name);

        int buy_times = PlayerPrefs.GetInt(KEY_BUY_TIMES, 0);
        // Pre-increment writes the new value, so with 2 stored, 3 is written.
        PlayerPrefs.SetInt(KEY_BUY_TIMES, ++buy_times);
        PlayerPrefs.Save();

        PurchaseEvent(pack_name);

        PlayerStateChanged();
    }

    #region Money Experience
    public override float update_monets(float value)
    {
        // Read with no fallback: a missing key gives 0, which init prevents by seeding 5000.
        // PlayerStateChanged runs before MoneyChanged, and both run after the new balance is
        // saved.
        float old_money = PlayerPrefs.GetFloat(KEY_MONETS);
        float money = old_money + value;
        PlayerPrefs.SetFloat(KEY_MONETS, money);
        PlayerPrefs.Save();
        PlayerStateChanged();
        MoneyChanged(old_money, money);
        return money;

    }
    public override int update_rewoarded_count()
    {
        // Read with no fallback. With init's seeded 1, the first call stores and returns 2.
        int rewoarded_count = PlayerPrefs.GetInt(KEY_REWOARDED_COUNT) + 1;
        PlayerPrefs.SetInt(KEY_REWOARDED_COUNT, rewoarded_count);
        PlayerPrefs.Save();
        return rewoarded_count;

    }
    public override void reset_rewoarded_count()
    {
        PlayerPrefs.SetInt(KEY_REWOARDED_COUNT, 1);
        PlayerPrefs.Save();
    }
    public override void reset_days_not_use_all_rewarded()
    {
        PlayerPrefs.SetInt(KEY_DAYS_NOT_USE_ALL_REWOARDED, 0);
        PlayerPrefs.Save();
    }
    public override int update_days_not_use_all_rewarded(int value)
    {
        int days = PlayerPrefs.GetInt(KEY_DAYS_NOT_USE_ALL_REWOARDED) + value;

        PlayerPrefs.SetInt(KEY_DAYS_NOT_USE_ALL_REWOARDED, days);
        PlayerPrefs.Save();
        return days;

    }

    public override float get_monets()
    {
        return PlayerPrefs.GetFloat (KEY_MONETS);
    }

    public override int get_rewoarded_count()
    {
        return PlayerPrefs.GetInt (KEY_REWOARDED_COUNT);
    }

    public override int get_days_not_use_all_rewarded()
    {
        return PlayerPrefs.GetInt (KEY_DAYS_NOT_USE_ALL_REWOARDED);
    }

    public override void ceil_monets()
    {
        // Rounds the stored balance up and saves it. No event is raised, so money listeners are
        // not told about the rounding.
        float _monets = Mathf.Ceil (PlayerPrefs.GetFloat (KEY_MONETS));
        PlayerPrefs.SetFloat (KEY_MONETS, _monets);
        PlayerPrefs.Save ();
    }

    public override float update_experience(float value)
    {
        float old_exp = PlayerPrefs.GetFloat (KEY_EXPERIENCE);
        float exp = old_exp + value;
        PlayerPrefs.SetFloat (KEY_EXPERIENCE, exp);
        PlayerPrefs.Save ();

        // The experience event fires after saving, with the old and new experience values.
        ExperienceChanged(old_exp, exp);

        return exp;
    }

    public override float get_experience()
    {
        return PlayerPrefs.GetFloat(KEY_EXPERIENCE);
    }

    public override float get_total_expirience()
    {
        return get_experience() + GameData.experience_on_level(get_level());
    }

    public override int update_level()
    {
        // Reads, increments and saves before raising the level event, so listeners calling
        // get_level already get the new level.
        int level = PlayerPrefs.GetInt(KEY_LEVEL) + 1;
        PlayerPrefs.SetInt(KEY_LEVEL, level);
        PlayerPrefs.Save();
        UpdateLevelEvent(level);
        return level;
    }
    #endregion
    #region Rewards
    public override int get_level()
    {
        return PlayerPrefs.GetInt(KEY_LEVEL);
    }
    public override int get_extra_wild_count()
    {

        return PlayerPrefs.GetInt(KEY_EXTRA_WILD_COUNT);
    }

    public override int get_extra_bonus_count()
    {
        return PlayerPrefs.GetInt(KEY_EXTRA_BONUS_COUNT);
    }

    public override int get_extra_scatter_count()
    {
        return PlayerPrefs.GetInt(KEY_EXTRA_SCATTER_COUNT);
    }

    public override int get_free_spins_count()
    {
        return PlayerPrefs.GetInt(KEY_FREE_SPINS_COUNT);
    }

    internal override int update_extra_wild_count(int count)
    {
        int value = get_extra_wild_count();
        value += count;
        PlayerPrefs.SetInt(KEY_EXTRA_WILD_COUNT, value);
        PlayerPrefs.Save();
        // Follows the same read, add, save and raise order as the scatter and bonus updates,
        // reporting the new total tagged with the wild type.
        ExtraMarksCountChangedEvent(EExtraMarkType.wild, value);
        return value;
    }

    internal override int update_extra_scatter_count(int count)
    {
        int value = get_extra_scatter_count();
        value += count;
        PlayerPrefs.SetInt(KEY_EXTRA_SCATTER_COUNT, value);
        PlayerPrefs.Save();
        ExtraMarksCountChangedEvent(EExtraMarkType.scatter, value);
        return value;
    }

    internal override int update_extra_bonus_count(int count)
    {
        int value = get_extra_bonus_count();
        value += count;
        PlayerPrefs.SetInt(KEY_EXTRA_BONUS_COUNT, value);
        PlayerPrefs.Save();
        ExtraMarksCountChangedEvent(EExtraMarkType.bonus, value);
        return value;
    }

    internal override void set_free_spins_count(int count)
    {
        PlayerPrefs.SetInt(KEY_FREE_SPINS_COUNT, count);
        PlayerPrefs.Save();
        // Overwrites rather than adds, and raises the free-spin event even when the count is
        // unchanged.
        UpdateFreeSpinCountEvent(count);
    }

    public override float get_last_bet()
    {
        return PlayerPrefs.GetFloat(KEY_LAST_BET);
    }

    public override void set_last_bet(float bet)
    {
        // The previous bet is read before overwriting so BetChanged can report both, e.g. (1, 5)
        // when raising the bet from 1 to 5.
        float prevBet = get_last_bet();

        PlayerPrefs.SetFloat(KEY_LAST_BET, bet);
        PlayerPrefs.Save();

        BetChanged(prevBet, bet);
    }

    public override int num_bets()
    {
        return PlayerPrefs.GetInt(KEY_NUM_BETS);
    }

    public override int update_num_bets(int value)
    {
        // Signed delta added to the stored bet count. The key is seeded to 0 by init.
        int _value = PlayerPrefs.GetInt(KEY_NUM_BETS) + value;
        PlayerPrefs.SetInt(KEY_NUM_BETS, _value);
        PlayerPrefs.Save();
        return _value;
    }

    public override int play_times()
    {
        return PlayerPrefs.GetInt(KEY_PLAY_TIMES);
    }

    public override int buy_times()
    {
        return PlayerPrefs.GetInt(KEY_BUY_TIMES, 0);
    }

    public override int update_play_times()
    {
        // Goes through play_times so the same key and read are used, and stores and returns the
        // incremented count.
        int _value = play_times() + 1;
        PlayerPrefs.SetInt(KEY_PLAY_TIMES, _value);
        PlayerPrefs.Save();
        return _value;
    }
    #endregion
    internal override float get_bonus_coins()
    {
        return GameData.museum_bonus();
    }

    internal override int get_wheel_purchase_bonus()
    {
        // Falls back to 0 because init does not seed this key.
        return PlayerPrefs.GetInt(KEY_WHEEL_PURCHASE_BONUS, 0);
    }

    internal override void set_wheel_purchase_bonus(int value)
    {
        PlayerPrefs.SetInt(KEY_WHEEL_PURCHASE_BONUS, value);
        PlayerPrefs.Save();

    }


    internal override DateTime get_first_pay_timer()
    {
        // Created on first read: if the key is absent, the timer is set 36*60 minutes (36 hours)
        // after now, so a first read at 10:00 gives 22:00 the next day.
        if (!PlayerPrefs.HasKey(KEY_FIRST_PAY_TIMER_EXPIRE))
        {
            PlayerPrefs.SetString(KEY_FIRST_PAY_TIMER_EXPIRE,DateTime.Now.AddMinutes(36*60).ToBinary().ToString());
            PlayerPrefs.Save();
        }

        return DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(KEY_FIRST_PAY_TIMER_EXPIRE)));
    }

    internal override void reset_first_pay_timer()
    {
        // Only moves an existing timer. If the key was never created, nothing is written and the
        // next get_first_pay_timer still creates a fresh 36-hour timer.
        if (PlayerPrefs.HasKey(KEY_FIRST_PAY_TIMER_EXPIRE))
        {
            PlayerPrefs.SetString(KEY_FIRST_PAY_TIMER_EXPIRE, DateTime.Now.AddMinutes(-36*60).ToBinary().ToString());
            PlayerPrefs.Save();
        }
    }

    #region Total Bets/Wins
    internal override float get_total_bets()
    {
        // A missing total reads as 1 rather than 0, and update_total_bets adds onto that default,
        // so a first recorded bet of 50 stores 51. Totals wins behave the same way.
        return PlayerPrefs.GetFloat(Player.KEY_TOTAL_BETS, 1);
    }

    internal override void update_total_bets(float value)
    {
        PlayerPrefs.SetFloat(Player.KEY_TOTAL_BETS, get_total_bets() + value);
    }

    internal override float get_total_wins()
    {
        return PlayerPrefs.GetFloat(Player.KEY_TOTAL_WINS, 1);
    }

    internal override void update_total_wins(float value)
    {
        PlayerPrefs.SetFloat(Player.KEY_TOTAL_WINS, get_total_wins() + value);
    }
    #endregion
}
