/*
 * Keeps the player's gold in the shared Values store, refreshes every registered label after each
 * change and commits to the cloud after spending or gaining. One live instance is kept, set in
 * Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldManager : MonoBehaviour {

	private static GoldManager instance;

	public List<UILabel> goldLabels;

	private GoldManager() { }

	public static GoldManager Instance
	{
		get { return instance; }
	}

	void Awake () {
		if (instance != null && instance != this) {
			Destroy(this.gameObject);
			Destroy(this);
			return;
		} else {
			instance = this;
		}
	}

	public int GetGoldNumber() {
		return Values.GoldNumber.val;
	}

	public bool CanAfford(int price) {
		return Values.GoldNumber.val >= price;
	}

	/// <summary>
	/// The full amount is added to AllGoldSpent even when the balance is smaller, and the balance
	/// itself is floored at 0.
	/// </summary>
	public void RemoveGold(int amount) {
		Values.AllGoldSpent.val += amount;


		Values.GoldNumber.val -= amount;
		if(Values.GoldNumber.val < 0) Values.GoldNumber.val = 0;
		
		foreach(UILabel lab in goldLabels)
			lab.text = string.Empty + Values.GoldNumber.val;
		CloudManager.Instance.commitCloud();
	}

	public void GiveGold(int amount, bool gameReward = false) {

		int	multiplier = 1;
		// Game rewards are doubled when the gold boost is unlocked, so 50 becomes 100; other
		// grants are never doubled.
		if (gameReward && Values.GoldboostUnlocked.val) multiplier = 2;

		Values.GoldNumber.val += amount*multiplier;
		foreach(UILabel lab in goldLabels)
			lab.text = string.Empty + Values.GoldNumber.val;
		CloudManager.Instance.commitCloud();
	}

	void Start () {
		// Makes sure the stored values are loaded before the labels read the balance.
		if(!Values.playerPrefInit)
			Values.InitPlayerPrefs();
		foreach(UILabel lab in goldLabels)
			lab.text = string.Empty + Values.GoldNumber.val;
	}

	void Update () {
	
	}

	
}
