using System.Collections.Generic;

/// <summary>
/// The packs on sale: each sku has its price in USD and the coins or crystals it gives.
/// </summary>
public class PriceManager
{
	class Pack
	{
		public double price;
		public float coins;
		public int crystals;

		public Pack(double price, float coins, int crystals)
		{
			this.price = price;
			this.coins = coins;
			this.crystals = crystals;
		}
	}

	Dictionary<string, Pack> packs = new Dictionary<string, Pack>
	{
		{ "coins_pack_1", new Pack(0.99, 10000, 0) },
		{ "coins_pack_2", new Pack(4.99, 60000, 0) },
		{ "coins_pack_3", new Pack(9.99, 150000, 0) },
		{ "crystals_pack_1", new Pack(1.99, 0, 50) }
	};

	public double GetCostBySku(string sku)
	{
		return packs[sku].price;
	}

	/// <summary>
	/// Gives the bought pack to the player.
	/// </summary>
	public void BuyProccess(string sku)
	{
		Pack pack = packs[sku];

		if (pack.coins > 0)
		{
			World.player.update_monets(pack.coins);
		}
		if (pack.crystals > 0)
		{
			World.player.update_crystals_count(pack.crystals);
		}
	}
}
