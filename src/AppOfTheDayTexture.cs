using UnityEngine;

/// <summary>
/// The app of the day's icon: shows the loaded picture, and a click opens the promoted app.
/// </summary>
public class AppOfTheDayTexture : MonoBehaviour {

	public void SetTexture(Texture2D texture) {
		GetComponent<UITexture>().mainTexture = texture;
	}

	void OnClick() {
		AppOfTheDayU5.Instance.Clicked();
	}
}
