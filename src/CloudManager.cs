/*
 * Keeps one persistent component that syncs saved progress with a cloud save through the plugin's
 * game services app-state calls. encodeData flattens progress into "name:value/" text ending in
 * "$", and commitCloud copies it as raw UTF-16 bytes and uploads it. onCloudLoaded turns incoming
 * bytes back into text and decodeData merges it, keeping the larger of each local and remote
 * value. When any local value is at least as high as the remote one, the merge asks for the cloud
 * to be rewritten and the caller commits. Conflicts are settled by comparing AllGoldSpent, and the
 * sync and conflict methods return at once when Core.IsAmazon is true.
 */
using System;
using UnityEngine;
using AndroidPlugin;

public class CloudManager : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake to run; later copies destroy themselves, so Instance stays null until
	/// some CloudManager has awoken.
	/// </summary>
	private static CloudManager _instance;
	public static CloudManager Instance {
		get {
			return _instance;
		}
	}
	
	void Awake(){
		// A second manager removes both its component and its GameObject and returns before it can
		// overwrite the static slot.
		if (_instance != null && _instance != this)
		{
			Destroy (this);
			Destroy (this.gameObject);
			return;
		}
		_instance = this;
		// Keeps the surviving manager alive across scene loads, so callbacks find the same
		// instance.
		DontDestroyOnLoad (this);
	}

	// Use this for initialization
	void Start () {
		// Runs after Awake, so Instance is already set when the plugin begins cloud setup.
		PluginScript.Instance.initCloud ();
		Debug.Log ("init cloud over");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void onCloudLoaded (byte[] data) {
		Debug.Log ("ON CLOUD LOADED");
		if (Core.IsAmazon ()) {
			return;
		}
		// Bytes are read back as UTF-16 code units, two bytes per char, which mirrors commitCloud.
		// With an odd length such as 7, the array holds 3 chars and the last byte is dropped.
		char[] chararray = new char[data.Length / 2];
		Buffer.BlockCopy (data, 0, chararray, 0, chararray.Length * 2);
		string dataStr = new string (chararray);
		// A true result means some local value was at least as high as the remote one, so the
		// merged local state is pushed back.
		if (this.decodeData (dataStr)) {
			this.commitCloud ();
		}
	}

	public void commitCloud () {
		if (Core.IsAmazon ()) {
			return;
		}
		string dataStr = this.encodeData ();
		// Each char takes two bytes, so a 40-char string yields an 80-byte payload. BlockCopy
		// copies the raw char memory, which onCloudLoaded reverses.
		byte[] toSend = new byte[dataStr.Length * 2];
		Buffer.BlockCopy (dataStr.ToCharArray (), 0, toSend, 0, toSend.Length);
		AndroidPlugin.GameServices.AppState.updateImmediate (0, toSend);
	}

	/// <summary>
	/// Builds pairs in a fixed order: totals, per-level scores and stars, boosts, currency, lives,
	/// reward values and flags, then a lone "$". Names must not contain ':' or '/', since
	/// decodeData splits on both.
	/// </summary>
	private string encodeData () {
		string data = "";

		data += "totalcollect:" + Values.totalCollect.val + "/";
		data += "LastLevelUnlocked:" + Values.LastLevelUnlocked.val + "/";

		// With MaxNumberOfLevel 3 this adds scoresSaved0, scoresSaved1 and scoresSaved2, and the
		// stars loop below does the same.
		for (int i = 0; i < Values.MaxNumberOfLevel; i++) {
			data += "scoresSaved" + i + ":" + Values.scoresSaved[i].val + "/";
		}

		for (int i = 0; i < Values.MaxNumberOfLevel; i++) {
			data += "starsSaved" + i + ":" + Values.starsSaved[i].val + "/";
		}

		data += "fioleExplosiveLevel:" + Values.fioleExplosiveLevel.val + "/";
		data += "fioleTemporelleLevel:" + Values.fioleTemporelleLevel.val + "/";
		data += "frogRainLevel:" + Values.frogRainLevel.val + "/";
		data += "poudreExplosiveLevel:" + Values.poudreExplosiveLevel.val + "/";
		data += "moreMoveTimeLevel:" + Values.moreMoveTimeLevel.val + "/";
		data += "supprColorLevel:" + Values.supprColorLevel.val + "/";
		data += "GoldNumber:" + Values.GoldNumber.val + "/";
		data += "MaxNumberOfLife:" + Values.MaxNumberOfLife.val + "/";
		data += "NumberOfLife:" + Values.NumberOfLife.val + "/";
		data += "LifeUsedLocalTimestamp:" + Values.LifeUsedLocalTimestamp.val + "/";
		data += "DayLastRewardLocal:" + Values.DayLastRewardLocal.val + "/";
		data += "NbOfConsecutiveReward:" + Values.NbOfConsecutiveReward.val + "/";
		// Booleans print as True or False, which bool.Parse in decodeData reads back.
		data += "HasSeenSpellTuto:" + Values.HasSeenSpellTuto.val + "/";
		data += "HasSeenAskRate:" + Values.HasSeenAskRate.val + "/";
		data += "NeverShowAskAgain:" + Values.NeverShowAskAgain.val + "/";
		data += "AllGoldSpent:" + Values.AllGoldSpent.val + "/";

		data += "$";

		Debug.Log (data);
		return data;
	}

	// @return need commit
	private bool decodeData (string data)	 {
		
		// Merges an encoded string into Values. Numbers take the larger of local and remote, and
		// flags can only turn true. The method returns true when some local entry should overwrite
		// the cloud. Prefs are loaded first, so the comparisons use stored values.
		if (!Values.playerPrefInit) {
			Values.InitPlayerPrefs ();
		}

		// A null or empty payload changes nothing and asks for no commit.
		if (string.IsNullOrEmpty (data)) {
			return false;
		}
		bool ret = false;

		// Splitting on '/' leaves the trailing "$" and any empty piece without a ':', so the colon
		// check below skips them.
		string[] tmp = data.Split ("/"[0]);
		foreach (string a in tmp) {
				
			Debug.Log (a);

			if (!a.Contains(":")) {
				continue;
			}

			string[] aArray = a.Split (":"[0]);

				
				// Remote "totalcollect:150" against local 120 adopts 150 and leaves ret alone. A
				// remote 100, or an equal 120, keeps the local value and sets ret. A non-numeric
				// value makes int.Parse throw, which ends the merge with earlier changes already
				// applied.
				if (string.Equals (aArray [0], "totalcollect")) {
					int v = int.Parse (aArray [1]);
					if (v > Values.totalCollect.val) {
						Values.totalCollect.val = v;
					} else {
						ret = true;
					}

					continue;
					
				}if (string.Equals (aArray [0], "LastLevelUnlocked")) {
						
					int v = int.Parse (aArray [1]);
					if (v > Values.LastLevelUnlocked.val) {
						Values.LastLevelUnlocked.val = v;
					} else {
						ret = true;
					}

					continue;
				}

			// Keys are matched with Contains rather than Equals, so the index suffix can follow
			// the prefix.
			if (aArray [0].Contains ("scoresSaved")) {

				int p, v;
				// The index follows the 11-character prefix, so "scoresSaved4:900" targets index
				// 4. A bad index, an out-of-range index or a bad value is skipped without touching
				// ret.
				if (int.TryParse (aArray [0].Substring(11,aArray[0].Length-11), out p)
					&& int.TryParse (aArray [1], out v)
					&& p >= 0 && p < Values.MaxNumberOfLevel) {
					// Scores and stars keep the higher value; a local one at least as high asks
					// for a commit.
					if (v > Values.scoresSaved [p].val) {
						Values.scoresSaved [p].val = v;
					} else {
						ret = true;
					}
				}
				continue;

			}if (aArray [0].Contains ("starsSaved")) {

				int p, v;
				// The "starsSaved" prefix is 10 characters, so "starsSaved12:3" targets index 12,
				// but only when 12 is below MaxNumberOfLevel.
				if (int.TryParse (aArray [0].Substring(10,aArray[0].Length-10), out p)
					&& int.TryParse (aArray [1], out v)
					&& p >= 0 && p < Values.MaxNumberOfLevel) {
					if (v > Values.starsSaved [p].val) {
						Values.starsSaved [p].val = v;
					} else {
						ret = true;
					}
				}
				continue;

			}


			// The boost, currency, life and reward entries that follow all use one rule: a
			// strictly larger remote number is adopted, and anything else flags a commit.
			if (string.Equals (aArray [0], "fioleExplosiveLevel")) {
				int v = int.Parse (aArray [1]);
				if (v > Values.fioleExplosiveLevel.val) {
					Values.fioleExplosiveLevel.val = v;
				} else {
					ret = true;
				}

				continue;

			}if (string.Equals (aArray [0], "fioleTemporelleLevel")) {

				int v = int.Parse (aArray [1]);
				if (v > Values.fioleTemporelleLevel.val) {
					Values.fioleTemporelleLevel.val = v;
				} else {
					ret = true;
				}

				continue;

			}if (string.Equals (aArray [0], "frogRainLevel")) {

				int v = int.Parse (aArray [1]);
				if (v > Values.frogRainLevel.val) {
					Values.frogRainLevel.val = v;
				} else {
					ret = true;
				}

				continue;

			}if (string.Equals (aArray [0], "poudreExplosiveLevel")) {

				int v = int.Parse (aArray [1]);
				if (v > Values.poudreExplosiveLevel.val) {
					Values.poudreExplosiveLevel.val = v;
				} else {
					ret = true;
				}

				continue;

			}if (string.Equals (aArray [0], "moreMoveTimeLevel")) {

				int v = int.Parse (aArray [1]);
				if (v > Values.moreMoveTimeLevel.val) {
					Values.moreMoveTimeLevel.val = v;
				} else {
					ret = true;
				}

				continue;

			}if (string.Equals (aArray [0], "supprColorLevel")) {

				int v = int.Parse (aArray [1]);
				if (v > Values.supprColorLevel.val) {
					Values.supprColorLevel.val = v;
				} else {
					ret = true;
				}

				continue;
			}

			// monnaie

			if (string.Equals (aArray [0], "GoldNumber")) {
				int v = int.Parse (aArray [1]);
				if (v > Values.GoldNumber.val) {
					Values.GoldNumber.val = v;
				} else {
					ret = true;
				}
				continue;

			}if (string.Equals (aArray [0], "MaxNumberOfLife")) {

				int v = int.Parse (aArray [1]);
				if (v > Values.MaxNumberOfLife.val) {
					Values.MaxNumberOfLife.val = v;
				} else {
					ret = true;
				}
				continue;

			}if (string.Equals (aArray [0], "NumberOfLife")) {

				int v = int.Parse (aArray [1]);
				if (v > Values.NumberOfLife.val) {
					Values.NumberOfLife.val = v;
				} else {
					ret = true;
				}
				continue;

			}if (string.Equals (aArray [0], "LifeUsedLocalTimestamp")) {

				int v = int.Parse (aArray [1]);
				if (v > Values.LifeUsedLocalTimestamp.val) {
					Values.LifeUsedLocalTimestamp.val = v;
				} else {
					ret = true;
				}
				continue;

			}if (string.Equals (aArray [0], "DayLastRewardLocal")) {

				int v = int.Parse (aArray [1]);
				if (v > Values.DayLastRewardLocal.val) {
					Values.DayLastRewardLocal.val = v;
				} else {
					ret = true;
				}
				continue;
			}if (string.Equals (aArray [0], "NbOfConsecutiveReward")) {

				int v = int.Parse (aArray [1]);
				if (v > Values.NbOfConsecutiveReward.val ) {
					Values.NbOfConsecutiveReward.val = v;
				} else {
					ret = true;
				}
				continue;

			}if (string.Equals (aArray [0], "HasSeenSpellTuto")) {

				// Flags only move from false to true. Remote True sets a false local flag, and
				// only remote False against local True asks for a commit. Equal flags do neither,
				// unlike equal numbers.
				bool v = bool.Parse (aArray [1]);
				if ((v == true) && (Values.HasSeenSpellTuto.val == false)) {
					Values.HasSeenSpellTuto.val = v;
				} else {
					if ((v == false) && (Values.HasSeenSpellTuto.val == true)) {
						ret = true;
					}
				}
				continue;

				
			}if (string.Equals (aArray [0], "HasSeenAskRate")) {

				bool v = bool.Parse (aArray [1]);

				if ((v == true) && (Values.HasSeenAskRate.val == false)) {
					Values.HasSeenAskRate.val = v;
				} else {
					if ((v == false) && (Values.HasSeenAskRate.val == true)) {
						ret = true;
					}
				}
				continue;

			}if (string.Equals (aArray [0], "NeverShowAskAgain")) {

				bool v = bool.Parse (aArray [1]);
				if ((v == true) && (Values.NeverShowAskAgain.val == false)) {
					Values.NeverShowAskAgain.val = v;
				} else {
					if ((v == false) && (Values.NeverShowAskAgain.val == true)) {
						ret = true;
					}
				}
				continue;

			}if (string.Equals (aArray [0], "AllGoldSpent")) {

				int v = int.Parse (aArray [1]);
				if ( v > Values.AllGoldSpent.val ) {
					Values.AllGoldSpent.val = v;
				} else {
					ret = true;
				}
				continue;

			}if (string.Equals (a, "$")) {

				continue;
			}




						

		}

		return ret;
	}

	public void commitCloudIOS () {
	}
	/// <summary>
	/// Takes text that is already decoded, unlike onCloudLoaded, and runs the same merge.
	/// </summary>
	private void onCloudChange (string dataStr) {
		if (Core.IsAmazon ()) {
			return;
		}
		if (this.decodeData (dataStr)) {
			this.commitCloudIOS ();
		}
	}

	private void onCloudFinish () {
		Debug.Log ("ON CLOUD FINISH");
	}

	/// <summary>
	/// Pushes the current local values over the cloud copy without reading it first.
	/// </summary>
	public void resetCloud () {
		if (Core.IsAmazon ()) {
			return;
		}
		this.commitCloud ();
	}

	/// <summary>
	/// Both copies are decoded as in onCloudLoaded, and the one with strictly more AllGoldSpent
	/// goes to resolve. Local 800 against server 500 keeps local, while a tie at 500 keeps the
	/// server copy.
	/// </summary>
	public void CloudConflictSolver (string resolvedVersion, byte[] localData, byte[] serverData) {
		if (Core.IsAmazon ()) {
			return;
		}
		char[] chararray = new char[localData.Length / 2];
		Buffer.BlockCopy (localData, 0, chararray, 0, chararray.Length * 2);
		string localDataStr = new string (chararray);


		char[] chararrayServer = new char[serverData.Length / 2];
		Buffer.BlockCopy (serverData, 0, chararrayServer, 0, chararrayServer.Length * 2);
		string serverDataStr = new string (chararrayServer);

		if (this.getGoldSpent (localDataStr) > this.getGoldSpent (serverDataStr)) {
			AndroidPlugin.GameServices.AppState.resolve (0, resolvedVersion, localData); // le local est plus récent
		} else {
			AndroidPlugin.GameServices.AppState.resolve (0, resolvedVersion, serverData); // le server est plus récent
		}
	}

	/// <summary>
	/// Returns the first AllGoldSpent value in an encoded string. It returns 0 when the string is
	/// null or empty or lacks that key, and a non-numeric value makes int.Parse throw.
	/// </summary>
	public int getGoldSpent (string data) {
		if (string.IsNullOrEmpty (data)) {
			return 0;
		}

		string[] tmp = data.Split ("/"[0]);
		foreach (string a in tmp) {

			if (!a.Contains(":")) {
				continue;
			}

			string[] aArray = a.Split (":"[0]);
				

			if (string.Equals (aArray [0], "AllGoldSpent")) {

				int v = int.Parse (aArray [1]);
				return v;

			}

		}
		return 0;
	}

}
