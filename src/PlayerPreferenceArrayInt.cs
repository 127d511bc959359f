/// <summary>
/// Saved ints under key0, key1, ...: this[i] is the value kept under key + i.
/// </summary>
public class PlayerPreferenceArrayInt {
	private PlayerPreferenceInt[] items;

	public PlayerPreferenceArrayInt(string key, int length, int defaultValue = 0) {
		items = new PlayerPreferenceInt[length];
		for (int i = 0; i < length; i++) {
			items[i] = new PlayerPreferenceInt(key + i, defaultValue);
		}
	}

	public PlayerPreferenceInt this[int i] { get { return items[i]; } }
}
