using UnityEngine;

public class Game : MonoBehaviour
{
	/// <summary>
	/// This is the level being played. Nothing here assigns it yet.
	/// </summary>
	Level levelAct;
	public Grid grid;


    // Use this for initialization
    void Start()
    {     
    }

    // Update is called once per frame
    void Update()
    {

    }

    void loadLevel()
    {
    }
}
