// Stand-in for the Android plugin's Google Play Games services: sign-in, achievements and leaderboards kept in memory, cloud slots (AppState) kept in a file.
// Setting: PLUGIN_CLOUD_FILE = the file that holds the cloud slots, one "key;version;base64" line each (default: cloud.txt in Application.persistentDataPath).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace AndroidPlugin
{
	public static class GameServices
	{
		static bool signedIn;

		public static void signIn()
		{
			Core.Print("play games: sign in");
			// Sign-in always succeeds here; the real service can also fail or be cancelled, which
			// this stub never reports.
			Core.Later(h => { signedIn = true; h.GameServices_onSignInSucceeded(); });
		}

		public static void signOut()
		{
			signedIn = false;
			Core.Print("play games: signed out");
		}

		public static bool isSignedIn() { return signedIn; }

		internal static void Reset()
		{
			signedIn = false;
			Achievements.list.Clear();
			Leaderboards.best.Clear();
			AppState.known.Clear();
		}

		public static class Achievements
		{
			public class Achievement
			{
				public string id;
				public int currentSteps;
				public bool unlocked;
			}

			internal static List<Achievement> list = new List<Achievement>();

			static Achievement get(string id)
			{
				Achievement a = list.Find(x => x.id == id);
				if (a == null)
				{
					a = new Achievement { id = id };
					list.Add(a);
				}
				return a;
			}

			public static void unlock(string id)
			{
				get(id).unlocked = true;
				Core.Print("achievement unlocked: " + id);
			}

			public static void increment(string id, int steps)
			{
				Achievement a = get(id);
				a.currentSteps += steps;
				Core.Print("achievement " + id + " +" + steps + " = " + a.currentSteps);
			}

			public static void show()
			{
				Core.Print("achievements: " + (list.Count == 0 ? "none" : string.Join(", ", list.ConvertAll(a => a.id + (a.unlocked ? " unlocked" : " " + a.currentSteps + " steps")))));
			}
		}

		public static class Leaderboards
		{
			public class Score
			{
			}

			internal static Dictionary<string, long> best = new Dictionary<string, long>();

			public static void submitScore(string id, long score)
			{
				long old;
				if (!best.TryGetValue(id, out old) || score > old)
					best[id] = score;
				Core.Print("leaderboard " + id + ": submitted " + score + ", best " + best[id]);
			}

			public static void showAll()
			{
				List<string> lines = new List<string>();
				foreach (KeyValuePair<string, long> kv in best)
					lines.Add(kv.Key + " " + kv.Value);
				Core.Print("leaderboards: " + (lines.Count == 0 ? "none" : string.Join(", ", lines)));
			}
		}

		/// <summary>Cloud slots. Each write raises the slot's version; a write or resolve made from an older version than the file holds is a conflict.</summary>
		public static class AppState
		{
			const int STATUS_OK = 0, STATUS_STATE_KEY_NOT_FOUND = 2002;
			internal static Dictionary<int, int> known = new Dictionary<int, int>();

			static string path()
			{
				string p = Environment.GetEnvironmentVariable("PLUGIN_CLOUD_FILE");
				return string.IsNullOrEmpty(p) ? Path.Combine(Application.persistentDataPath, "cloud.txt") : p;
			}

			static Dictionary<int, KeyValuePair<int, byte[]>> read()
			{
				Dictionary<int, KeyValuePair<int, byte[]>> slots = new Dictionary<int, KeyValuePair<int, byte[]>>();
				if (File.Exists(path()))
					foreach (string line in File.ReadAllLines(path()))
					{
						string[] f = line.Split(';');
						if (f.Length == 3)
							slots[int.Parse(f[0])] = new KeyValuePair<int, byte[]>(int.Parse(f[1]), Convert.FromBase64String(f[2]));
					}
				return slots;
			}

			static void write(int key, byte[] data)
			{
				Dictionary<int, KeyValuePair<int, byte[]>> slots = read();
				KeyValuePair<int, byte[]> old;
				int version = (slots.TryGetValue(key, out old) ? old.Key : 0) + 1;
				slots[key] = new KeyValuePair<int, byte[]>(version, data);
				known[key] = version;
				List<string> lines = new List<string>();
				foreach (KeyValuePair<int, KeyValuePair<int, byte[]>> s in slots)
					lines.Add(s.Key + ";" + s.Value.Key + ";" + Convert.ToBase64String(s.Value.Value));
				string dir = Path.GetDirectoryName(Path.GetFullPath(path()));
				Directory.CreateDirectory(dir);
				File.WriteAllLines(path(), lines);
				Core.Print("cloud slot " + key + " saved, version " + version + ", " + data.Length + " bytes");
			}

			public static void load(int key)
			{
				if (!signedIn)
				{
					Core.Print("cloud slot " + key + " not loaded: not signed in");
					return;
				}
				Core.Print("cloud slot " + key + " load");
				Core.Later(h =>
				{
					KeyValuePair<int, byte[]> slot;
					if (read().TryGetValue(key, out slot))
					{
						known[key] = slot.Key;
						h.GameServices_onStateLoaded(STATUS_OK, key, slot.Value);
					}
					else
						h.GameServices_onStateLoaded(STATUS_STATE_KEY_NOT_FOUND, key, new byte[0]);
				});
			}

			public static void updateImmediate(int key, byte[] data)
			{
				if (!signedIn)
				{
					Core.Print("cloud slot " + key + " not saved: not signed in");
					return;
				}
				KeyValuePair<int, byte[]> slot;
				int seen;
				if (read().TryGetValue(key, out slot) && (!known.TryGetValue(key, out seen) || seen != slot.Key))
				{
					Core.Print("cloud slot " + key + " conflict: the cloud holds version " + slot.Key);
					Core.Later(h => h.GameServices_onStateConflict(key, slot.Key.ToString(), data, slot.Value));
				}
				else
					write(key, data);
			}

			public static void resolve(int key, string resolvedVersion, byte[] data)
			{
				KeyValuePair<int, byte[]> slot;
				if (read().TryGetValue(key, out slot) && slot.Key.ToString() != resolvedVersion)
				{
					Core.Print("cloud slot " + key + " conflict: the cloud holds version " + slot.Key);
					Core.Later(h => h.GameServices_onStateConflict(key, slot.Key.ToString(), data, slot.Value));
					return;
				}
				write(key, data);
				Core.Later(h => h.GameServices_onStateLoaded(STATUS_OK, key, data));
			}
		}
	}
}
