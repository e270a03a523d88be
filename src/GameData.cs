/// <summary>
/// The game's rule tables: bets, lines and experience by level, and the bonus coins.
/// </summary>
public static class GameData
{
	public static float min_bet(int level)
	{
		return 10f * level;
	}

	/// <summary>
	/// 5 lines to start with, 5 more at each of levels 5, 10, 15 and 20.
	/// </summary>
	public static int max_lines(int level)
	{
		if (level >= Player.LEVEL_20) return 25;
		if (level >= Player.LEVEL_15) return 20;
		if (level >= Player.LEVEL_10) return 15;
		if (level >= Player.LEVEL_5) return 10;
		return 5;
	}

	/// <summary>
	/// The experience earned in the levels below this one: level n takes 100 * n to finish.
	/// </summary>
	public static float experience_on_level(int level)
	{
		return 50f * level * (level - 1);
	}

	/// <summary>
	/// Coins paid for a rewarded video.
	/// </summary>
	public static float museum_bonus()
	{
		return 500f;
	}
}
