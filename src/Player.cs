/*
 * Holds a player's float score, a mana object and three Pouvoir slots filled through setPouvoir.
 */
using UnityEngine;

public class Player {
	protected Pouvoir[] _pouvoirs;
	
	public Mana mana;
	
	
	protected float _score;
	
	public Player() {

		_score = 0;
		
		_pouvoirs = new Pouvoir[3];
		
		mana = new Mana();
	}
	
	public float score {
		get { return _score;}
		set { _score = value;}
	}
	
	public Pouvoir[] pouvoirs {
	get { return _pouvoirs;}
	}
	
	public void addScore(float s)
	{
		_score += s;
	}
	
	public void setPouvoir(int i, Pouvoir p) {
		// Indexes at or past three are ignored.
		if (i >= _pouvoirs.Length) return;
		_pouvoirs[i] = p;
		
	}
}
