/*
 * Picks an ad network at random, weighted by integer rates fixed in the constructor.
 * GetRandomAdvertiser draws a number from 0 to 99 and compares it with running sums of the rates,
 * returning the first network whose band holds the draw.
 */
using System;
using UnityEngine;

public class AdsRate
{
    //adsrate
	int admobRate;
	int applovinRate;
	int chartboostRate;
	int unityadsRate;
	int adcolonyRate;
	int vungleRate;
	int supersonicRate;
	int otherGamesRate;
	int directAdsRate;
	

	/// <summary>
	/// The order of these members plays no part in selection; the if-chain order in
	/// GetRandomAdvertiser does.
	/// </summary>
	public enum Advertisers{Admob, Chartboost, Applovin, SuperSonic, Vungle, AdColony, Unityads, OtherGames, DirectAds}

	public AdsRate(int admobRate, int applovinRate, int chartboostRate, int unityadsRate, int adcolonyRate, int vungleRate, int supersonicRate, int otherGamesRate, int directAdsRate){
		this.admobRate = admobRate;
		this.applovinRate = applovinRate;
		this.chartboostRate = chartboostRate;
		this.unityadsRate = unityadsRate;
		this.adcolonyRate = adcolonyRate;
		this.vungleRate = vungleRate;
		this.supersonicRate = supersonicRate;
		this.otherGamesRate = otherGamesRate;
		this.directAdsRate = directAdsRate;
	}

	public Advertisers GetRandomAdvertiser(){
		// Range with ints excludes 100, so rates read as percentages. With admob 30 and applovin
		// 20, a draw of 45 fails below 30 and passes below 50, returning Applovin. Draws beyond
		// the otherGames sum fall to DirectAds.
		int ranRate = UnityEngine.Random.Range (0, 100);

		if(ranRate < this.admobRate)
			return Advertisers.Admob;
		else if (ranRate < this.admobRate+this.applovinRate)
			return Advertisers.Applovin;
		else if(ranRate < this.admobRate + this.applovinRate + this.chartboostRate)
			return Advertisers.Chartboost;
		else if(ranRate < this.admobRate + this.applovinRate + this.chartboostRate + this.unityadsRate)
			return Advertisers.Unityads;
		else if(ranRate < this.admobRate + this.applovinRate + this.chartboostRate + this.unityadsRate + this.adcolonyRate)
			return Advertisers.AdColony;
		else if(ranRate < this.admobRate + this.applovinRate + this.chartboostRate + this.unityadsRate + this.adcolonyRate + this.vungleRate)
			return Advertisers.Vungle;
		else if(ranRate < this.admobRate + this.applovinRate + this.chartboostRate + this.unityadsRate + this.adcolonyRate + this.vungleRate + this.supersonicRate)
			return Advertisers.SuperSonic;
		else if(ranRate < this.admobRate + this.applovinRate + this.chartboostRate + this.unityadsRate + this.adcolonyRate + this.vungleRate + this.supersonicRate + this.otherGamesRate)
			return Advertisers.OtherGames;
		else 
			return Advertisers.DirectAds;
	}

}
