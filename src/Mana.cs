/*
 * Holds a mana amount kept between 0 and 100, adds to it (doubled while the boost flag is set) or
 * spends it, then reports each change to NotifyChanged and the game manager's bar.
 */
using System;

public class Mana {
	public UIProgressBar manabar;
	public UILabel labelMana;

	public Action<int> NotifyChanged = mana => { };

	private int _m;
	private int _manaMax;

	public Mana() {
		_manaMax = 100;
		_m = 0;
		GameManager.Instance.updateManaBar(_m, _manaMax);

	}
	
	public Mana(int mana) {
		_manaMax = 100;
		_m = mana;
		ManaLimit();
		GameManager.Instance.updateManaBar(_m, _manaMax);
	}
	public int mana { get { return _m; } }

	public void Reset() {
		_m = 0;
	}

	public void addMana(int add) {
        int mult = 1;

        if (Values.ManaboostUnlocked.val)
        {
            mult = 2;
        }

        // Example: with the boost set, adding 15 gives 30, so 80 becomes 110 and ManaLimit clamps
        // it to 100.
        _m += add*mult;
		
		ManaLimit();
		NotifyChanged(_m);
		GameManager.Instance.updateManaBar(_m, _manaMax);
	}

	public void useMana(int cap) {
		_m -= cap;
		ManaLimit();
		NotifyChanged(_m);
		GameManager.Instance.updateManaBar(_m, _manaMax);
	}

	public void ManaLimit() {
		if (_m > _manaMax) {
			_m = _manaMax;
		}
		if (_m < 0) {
			_m = 0;
		}

	}
}
