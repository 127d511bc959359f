/*
 * Creates board pieces from prefab references and recycles them through one list per piece type.
 * Instanciate maps an Object value to its prefab. Each Get...FromPool call pops the most recently
 * returned piece, and for every type except gems falls back to a fresh Instanciate when its pool
 * is empty. Pieces go back into a pool through the sendToPool variants, and RemoveFromPool takes a
 * given piece back out. One live instance is kept, set in Awake, and the fallback paths go through
 * it.
 */
using UnityEngine;
using System.Collections.Generic;


public class Factory : MonoBehaviour {

	/* List of all item possibilites */
	public enum Object : int
	{
		Gemme			= 0,
		Block			= 1,
		Jelly			= 2,
		Princess		= 3,
		Bomb			= 4,
		Transformer		= 5,
		Chest			= 6,
		Key				= 7,
		Thief			= 8
	}
	
	private static Factory instance;
	
	/* Define the pref for instanciation */

	public GameObject Gemme;
	/// <summary>
	/// Prefab used for Object.Block; its pooled component is CaseMur.
	/// </summary>
	public GameObject Mur;
	public GameObject Jelly;
	public GameObject Princess;
	public GameObject Bomb;
	public GameObject Transformer;
	public GameObject Chest;
	public GameObject Key;
	public GameObject Thief;

	/// <summary>
	/// Gem pool; unlike the others it accepts only pieces whose case type is Gemme, and it never
	/// creates a piece when empty.
	/// </summary>
	List<Gemme> pool = new List<Gemme>();
	List<Jelly> jellyPool = new List<Jelly>();
	List<Princess> princessPool = new List<Princess>();
	List<CaseMur> blockPool = new List<CaseMur>();
	List<Bomb> bombPool = new List<Bomb>();
	List<Transformer> transformerPool = new List<Transformer>();
	List<Chest> ChestPool = new List<Chest>();
	List<Key> KeyPool = new List<Key>();
	List<Thief> ThiefPool = new List<Thief>();

	public static Factory Instance {
		get {
			return instance;
		}
	}
	
	void Awake() {

		// A second copy destroys itself and leaves the first instance registered.
		if (instance != null && instance != this) {
			Destroy(this.gameObject);
			Destroy(this);
			return;
		} else {
			instance = this;
		}
	}
		
	public GameObject Instanciate(Object type) {
	
		// This local shadows the static singleton field, but only inside this method.
		GameObject	instance = null;
	
		// A value with no matching case leaves the result null.
		switch(type) {
			case Object.Gemme :
				instance = GameObject.Instantiate(Gemme) as GameObject;
				break;
			
			case Object.Block :
				instance = GameObject.Instantiate(Mur) as GameObject;
				break;
			case Object.Jelly:
				instance = GameObject.Instantiate(Jelly) as GameObject;
				break;
			case Object.Princess:
				instance = GameObject.Instantiate(Princess) as GameObject;
				break;
			case Object.Bomb:
				instance = GameObject.Instantiate(Bomb) as GameObject;
				break;
			case Object.Transformer:
				instance = GameObject.Instantiate(Transformer) as GameObject;
				break;
			case Object.Chest:
				instance = GameObject.Instantiate(Chest) as GameObject;
				break;
			case Object.Key:
				instance = GameObject.Instantiate(Key) as GameObject;
				break;
			case Object.Thief:
				instance = GameObject.Instantiate(Thief) as GameObject;
				break;
		}
				
		return instance;
	}
	
	
	/// <summary>
	/// A gem whose getCaseType reports any other case type is not pooled; this call simply drops
	/// it.
	/// </summary>
	public void sendToPool(Gemme gem)
	{
		if(gem.getCaseType() == GlobalEnums.CaseType.Gemme)
			pool.Add(gem);
	}

	public void RemoveFromPool(Gemme gem)
	{
		// List.Remove drops the first matching entry and does nothing if the gem is not in the
		// pool.
		pool.Remove(gem);
	}

	public Gemme GetGemmeFromPool()
	{
		// Taking from the end makes each pool last in, first out and avoids shifting the list.
		if(pool.Count > 0) {
			Gemme res = pool[pool.Count-1];
			pool.RemoveAt(pool.Count-1);
			return res;
		}
		// Callers must handle null here and create a gem themselves, for example through
		// Instanciate(Object.Gemme).
		return null;
	}

	/// <summary>
	/// Nothing stops the same jelly from being added twice; a duplicate entry would be handed out
	/// twice.
	/// </summary>
	public void sendJellyToPool(Jelly jelly) {
		jellyPool.Add(jelly);
	}

	public void RemoveFromPool(Jelly jelly) {
		jellyPool.Remove(jelly);
	}

	public Jelly GetJellyFromPool() {
		if (jellyPool.Count > 0) {
			Jelly	res = jellyPool[jellyPool.Count-1];
			jellyPool.RemoveAt(jellyPool.Count-1);
			return res;
		} else {
			// Goes through the static instance rather than this, so it relies on Awake having
			// registered the singleton. A newly created piece is not recorded in any pool until it
			// is sent back.
			Jelly	res = instance.Instanciate(Factory.Object.Jelly).GetComponent<Jelly>();
			return res;
		}
	}

	public void sendPrincessToPool(Princess princess) {
		princessPool.Add(princess);
	}

	public void RemoveFromPool(Princess princess) {
		princessPool.Remove(princess);
	}

	public Princess GetPrincessFromPool() {
		if (princessPool.Count > 0) {
			Princess	res = princessPool[princessPool.Count-1];
			princessPool.RemoveAt(princessPool.Count-1);
			return res;
		} else {
			Princess	res = instance.Instanciate(Factory.Object.Princess).GetComponent<Princess>();
			return res;
		}
	}


	public void sendToPool(CaseMur block) {
		blockPool.Add(block);
	}

	public void RemoveFromPool(CaseMur block) {
		blockPool.Remove(block);
	}

	public CaseMur GetBlockFromPool() {
		if (blockPool.Count > 0) {
			CaseMur	res = blockPool[blockPool.Count-1];
			blockPool.RemoveAt(blockPool.Count-1);
			return res;
		} else {
			CaseMur	res = instance.Instanciate(Factory.Object.Block).GetComponent<CaseMur>();
			return res;
		}
	}

	public void sendToPool(Bomb bomb) {
		bombPool.Add(bomb);
	}
	public void RemoveFromPool(Bomb bomb) {
		bombPool.Remove(bomb);
	}
	public Bomb GetBombFromPool() {
		if (bombPool.Count > 0) {
			Bomb	res = bombPool[bombPool.Count-1];
			bombPool.RemoveAt(bombPool.Count-1);
			return res;
		} else {
			Bomb	res = instance.Instanciate(Factory.Object.Bomb).GetComponent<Bomb>();
			return res;
		}
	}

	public void sendToPool(Transformer transformer) {
		transformerPool.Add(transformer);
	}

	public void RemoveFromPool(Transformer transformer) {
		transformerPool.Remove(transformer);
	}

	public Transformer GetTransformerFromPool() {
		if (transformerPool.Count > 0) {
			Transformer	res = transformerPool[transformerPool.Count-1];
			transformerPool.RemoveAt(transformerPool.Count-1);
			return res;
		} else {
			Transformer	res = instance.Instanciate(Factory.Object.Transformer).GetComponent<Transformer>();
			return res;
		}
	}

	public void sendToPool(Chest chest) {
		ChestPool.Add(chest);
	}
	
	public void RemoveFromPool(Chest chest) {
		ChestPool.Remove(chest);
	}
	
	public Chest GetChestFromPool() {
		if (ChestPool.Count > 0) {
			Chest	res = ChestPool[ChestPool.Count-1];
			ChestPool.RemoveAt(ChestPool.Count-1);
			return res;
		} else {
			Chest	res = instance.Instanciate(Factory.Object.Chest).GetComponent<Chest>();
			return res;
		}
	}

	public void sendToPool(Key key) {
		KeyPool.Add(key);
	}
	
	public void RemoveFromPool(Key key) {
		KeyPool.Remove(key);
	}
	
	public Key GetKeyFromPool() {
		if (KeyPool.Count > 0) {
			Key	res = KeyPool[KeyPool.Count-1];
			KeyPool.RemoveAt(KeyPool.Count-1);
			return res;
		} else {
			Key	res = instance.Instanciate(Factory.Object.Key).GetComponent<Key>();
			return res;
		}
	}

	public void sendToPool(Thief thief) {
		ThiefPool.Add(thief);
	}
	
	public void RemoveFromPool(Thief thief) {
		ThiefPool.Remove(thief);
	}
	
	public Thief GetThiefFromPool() {
		if (ThiefPool.Count > 0) {
			Thief	res = ThiefPool[ThiefPool.Count-1];
			ThiefPool.RemoveAt(ThiefPool.Count-1);
			return res;
		} else {
			Thief	res = instance.Instanciate(Factory.Object.Thief).GetComponent<Thief>();
			return res;
		}
	}

}
