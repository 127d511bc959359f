/// <summary>
/// A spell as its button sees it: Notify asks to use it.
/// </summary>
public interface IPouvoir {
	void Notify();
}
