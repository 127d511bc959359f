/*
 * Gives this object's renderer its own copy of the shared material with the chosen render queue,
 * and destroys that copy along with the component.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour
{
    public bool isSprite = false;
	public int renderQueue = 3000;

	[System.NonSerialized] private Material mMat;

	void Start ()
	{
        Renderer r;
        if (isSprite )
            r = GetComponent<UISprite>().GetComponent <Renderer>();
        else
            r = GetComponent<Renderer>();
		// Falls back to the ParticleSystem's renderer when no renderer was found.
		if (r == null)
		{
			var p = GetComponent<ParticleSystem>();
			if (p != null) r = p.GetComponent<Renderer>();
		}

		if (r != null)
		{
				// A copy keeps the queue change away from other objects that use the shared
				// material.
				mMat = new Material(r.sharedMaterial);
                mMat.renderQueue = renderQueue;
                r.material = mMat;
		}
	}

	void OnDestroy ()
	{
		if (mMat != null) Destroy(mMat);
	}
}
