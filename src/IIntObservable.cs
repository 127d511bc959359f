/// <summary>
/// An int value that a ScriptFieldIntObservable points at.
/// </summary>
public interface IIntObservable {
}
