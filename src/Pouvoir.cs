/*
 * Base for every power. It listens to the player's mana, turns it into a fill ratio against the
 * power's cost, and pushes each change to its view. A click on the view calls Notify, which runs
 * the subclass's UsePouvoir.
 */
using UnityEngine;

public abstract class Pouvoir : IPouvoir {
	protected int _capacite;
	protected Player _player;
	protected bool _canBeActivate;
	protected float _pourcent;
	protected int _level;
	protected GlobalEnums.pouvoirType _type;
	private IPouvoirView _observer;

	public abstract void UsePouvoir();
	
	public Pouvoir (Player p, int c = 0) {
		this._capacite = c;
		this._player = p;
		this._canBeActivate = false;
		p.mana.NotifyChanged += ManaNotified;
	}
	
	/// <summary>
	/// Mana 45 against a cost of 60 gives 0.75, which is not activatable. The observer must already
	/// be set when mana first changes.
	/// </summary>
	private void ManaNotified(int mana) {
		this._pourcent = (float)mana / (float)this._capacite;
		this._canBeActivate = (this._pourcent >= 1);
		this._observer.Notify(this);
	}
	
	public int capacite {
		get {
			return this._capacite;
		}
	}
	
	public bool canBeActivate {
		get {
			if (GameManager.Instance.selectionMode || GameManager.Instance.grid.OnFrogRain) {
				return false;
			}
			return this._canBeActivate;
		}
	}
	
	public float pourcent {
		get {
			return this._pourcent;
		}
	}
	
	public int level {
		get {
			return this._level;
		}
		set {
			this._level = value;
		}
	}

	public GlobalEnums.pouvoirType type {
		get {
			return this._type;
		}
	}
	
	public IPouvoirView observer {
		set {
			this._observer = value;
		}
	}
	
	public void Notify() {
		this.UsePouvoir();
	}
}
