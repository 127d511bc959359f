/// <summary>
/// Errors the Facebook actions report through their fail callback, besides the SDK's own texts.
/// </summary>
public enum FacebookError {
	Cancelled,
	NoPermission
}
