/*
 * On Start, begins loading the scene named in Values.SCENE_TO_LOAD asynchronously.
 */
using UnityEngine;

public class Loading : MonoBehaviour 
{

	void Start() 
	{
        Application.LoadLevelAsync(Values.SCENE_TO_LOAD);	
	}
	
	void Update () 
	{
	
	}
}
