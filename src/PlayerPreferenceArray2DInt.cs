/// <summary>
/// Saved ints on a grid: this[i, j] is the value kept under key + i + "_" + j.
/// </summary>
public class PlayerPreferenceArray2DInt {
	private PlayerPreferenceInt[,] items;

	public PlayerPreferenceArray2DInt(string key, int length0, int length1, int defaultValue = 0) {
		items = new PlayerPreferenceInt[length0, length1];
		for (int i = 0; i < length0; i++) {
			for (int j = 0; j < length1; j++) {
				items[i, j] = new PlayerPreferenceInt(key + i + "_" + j, defaultValue);
			}
		}
	}

	public PlayerPreferenceInt this[int i, int j] { get { return items[i, j]; } }
}
