/*
 * Destroys its GameObject at Awake unless `available` flags the current platform.
 */
using UnityEngine;

public class AvailableOnPlatform : MonoBehaviour
{

	public bool[] available;

	void Awake()
	{
		// Indexed by the RuntimePlatform enum value, so the array must be long enough to reach it.
		if (!available[(int)Application.platform])
		{
			Destroy(gameObject);
		}
	}

}
