/*
 * Base for Graph API actions: subclasses start a request in Execute and handle its FBResult in
 * Callback.
 */
using UnityEngine;
using Facebook;

public abstract class FacebookAction
{
	public delegate void ErrorCallack( string error );
	public ErrorCallack fail;
	protected bool askedPermission = false;
	public abstract void Execute();
	protected abstract void Callback(FBResult result);
}
