/// <summary>
/// Saved bools on a grid: this[i, j] is the value kept under key + i + "_" + j.
/// </summary>
public class PlayerPreferenceArray2DBool {
	private PlayerPreferenceBool[,] items;

	public PlayerPreferenceArray2DBool(string key, int length0, int length1, bool defaultValue = false) {
		items = new PlayerPreferenceBool[length0, length1];
		for (int i = 0; i < length0; i++) {
			for (int j = 0; j < length1; j++) {
				items[i, j] = new PlayerPreferenceBool(key + i + "_" + j, defaultValue);
			}
		}
	}

	public PlayerPreferenceBool this[int i, int j] { get { return items[i, j]; } }
}
