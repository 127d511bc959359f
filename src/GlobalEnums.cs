namespace GlobalEnums
{
	public enum CaseType { Gemme, Mur, Bomb, Chest, Key, Princess, Thief }

	// Level strings and CollectCondition count the colours in this order.
	public enum GemColors { Blue, Orange, Green, Pink, Cyan }

	public enum EnhancedType { None, Horizontal, Vertical, Square, Cross, Chameleon, MoveTop, MoveDown, MoveLeft, MoveRight, Locked, Prison }

	public enum TransformerType { None, Fire }

	public enum WinConditions { Score, Moves, Timer, CollectGems, Jelly, Chest, Princess, Thief }

	// The six spells in shop order; their icons are Magic_01 to Magic_06.
	public enum pouvoirType { none, fioleExplosive, poudreExplosive, frogRain, supprCouleur, fioleTemporelle, moreMoveGem }

	public enum shopPosition { HideLeft, ThirdLeft, SecondLeft, Selected, SecondRight, ThirdRight, HideRight }

	public enum InAppItemType { GoldPack1, GoldPack2, GoldPack3, GoldPack4, GoldPack5, ManaBoost, GoldGainBoost, LifeGainBoost }
}
