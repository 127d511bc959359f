using UnityEngine;

public class VerticalExplosion : Explosion {

	// Use this for initialization
	protected void Awake ()
    {
        // This runs the base setup, which is currently empty.
        base.Awake();
	}

}
