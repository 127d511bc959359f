using UnityEngine;

public class Manabar : MonoBehaviour {

	public int ManaAct;
	public int ManaMax=100;

	// Use this for initialization
	void Start () {
				

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	/// <summary>
	/// With the mana boost unlocked, gains and losses are both doubled before clamping to
	/// 0..ManaMax; for example -30 becomes -60.
	/// </summary>
	public void ModifyManaAct(int diff){
		int mult = 1;
		if (Values.ManaboostUnlocked.val){
			mult=2;
		}
		ManaAct+=diff*mult;
		if (ManaAct>ManaMax)
		{
			ManaAct=ManaMax;
		}
		if (ManaAct<0)
		{
			ManaAct=0;
		}


	}
}
