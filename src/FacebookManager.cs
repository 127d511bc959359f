using UnityEngine;

/// <summary>
/// Singleton that signs the player in when the scene starts.
/// </summary>
public class FacebookManager : MonoBehaviour {
	//Get instance
	private static FacebookManager instance;
	public static FacebookManager Instance { get { return instance; } }

	// Use this for initialization
	void Awake () {
		
		//If the instance already exist, we destroy the gameObject which has this script
		if( instance != null && instance != this )
		{
			Destroy(this);
			Destroy(gameObject);

			return;
		}
		
		instance = this;
	}

	void Start () {
		//Start by connecting the user if he is not already logged in
		FacebookPlugin.Instance.Login(null,null);
	}

	// Update is called once per frame
	void Update () {

	}
}
