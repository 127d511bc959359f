/*
 * Destroys its own game object during Awake when an enabled flag matches: the Android runtime, or
 * an Amazon build according to Core.IsAmazon.
 */
using UnityEngine;
using AndroidPlugin;
public class KillMePlz : MonoBehaviour
{
    public bool KillMeIfAmazon;
    public bool KillMeIfIos;
    public bool KillMeIfAndroid;

    void Awake()
    {
        if (KillMeIfAndroid && Application.platform == RuntimePlatform.Android)
            DestroyImmediate(gameObject);
        if (KillMeIfAmazon && Core.IsAmazon())
            DestroyImmediate(gameObject);
    }
}
