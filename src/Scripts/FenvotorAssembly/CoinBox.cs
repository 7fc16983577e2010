/*
 * Coins register in a shared static list while they exist. A coin is collected only by a collider
 * tagged as a weapon collector, and its score goes either to maze coins or to the general score.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinBox : IWeapon
{
	public static List<CoinBox> coins = new List<CoinBox>();
	public FPSWeaponEnum weapon;
	public int score;
	public bool collected;

	private void Start()
	{
		coins.Add(this);
	}

	public override void disableWeaponExtra()
	{
	}

	public override void enableWeaponExtra()
	{
	}

	public override float getPrice()
	{
		return 0f;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "WeaponCollector" && !collected)
		{
			if (FPSMazeBattleManage.Instance.InCrazyMode(true))
			{
				// Rounds up and stores the result in the field: score 5 at multiplier 1.5 becomes
				// 8.
				score = Mathf.CeilToInt(FPSMazeBattleManage.CrazyMultiplier * score);
			}
			other.GetComponent<WeaponCollector>().collectCoin(weapon, score);
			collected = true;
			if (weapon == FPSWeaponEnum.MAZECOIN)
			{
				FPSMazeBattleManage.Instance.AddMazeCoin(score);
			}
			else
			{
				FPSMazeBattleManage.Instance.AddScore(score);
			}
			Destroy(gameObject);
		}
	}

	public void OnDestroy()
	{
		coins.Remove(this);
	}

	public static int GetTotalScore()
	{
		int totalScore = 0;
		foreach (CoinBox coin in coins)
		{
			totalScore += coin.score;
		}
		return totalScore;
	}
}
