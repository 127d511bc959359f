/// <summary>
/// What shows a spell: told each time the spell's charge changes.
/// </summary>
public interface IPouvoirView {
	void Notify(Pouvoir p);
}
