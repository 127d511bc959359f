/*
 * Shows a face and name for one player or friend, and hides the name label and its dark backing on
 * enable while the Facebook plugin is not connected. FacebookLoggedIn looks for the face in the
 * cached friends' faces. If the face is cached, it fills the marker at once. Otherwise it requests
 * the picture, and GetPictureSuccess fills the marker and adds the texture to that cache.
 */
using UnityEngine;


public class PlayerLevel : MonoBehaviour
{
	public GUI_Texture face;
	public UILabel lblName;
	public GUI_Texture blackBg;

	public string userId;
	public string userName;
	public int score;
	public int zOrderDif;

	void Init()
	{
		if (!FacebookPlugin.Instance.isConnected)
		{
			lblName.gameObject.SetActive(false);
			blackBg.gameObject.SetActive(false);
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnEnable()
	{
		Init();
	}

	public void FacebookLoggedIn(string id, string name, bool isplayer = false)
	{
		userId = id;
        userName = name;
        Texture2D tx = Values.hasFirendsFaceAlready(id);
        if (tx == null)
        {
            FacebookPlugin.Instance.getPicture(userId, GetPictureSuccess, null);
        }
        else
        {
            // With a cached face, the player's own marker hides the name and backing and other
            // markers show them; the picture callback always shows them.
            if(isplayer == false)
            { 
		        lblName.gameObject.SetActive(true);
		        blackBg.gameObject.SetActive(true);
            }
            else
            {
                lblName.gameObject.SetActive(false);
                blackBg.gameObject.SetActive(false);
            }
            face.Texture = tx;
			lblName.text = userName;
        }
	}

	public void SetScore(int fScore)
	{
		score = fScore;
	}

	void GetPictureSuccess(string id, string url, Texture2D texture)
	{
		lblName.gameObject.SetActive(true);
		blackBg.gameObject.SetActive(true);
		face.Texture = texture;
		lblName.text = userName;		
        // Caching the texture lets a later FacebookLoggedIn for the same id skip the picture
        // request.
        Values.allFriendsFaces.Add(new FacebookFriendTexture(id, texture));
	}
}
