/*
 * Sends a Graph API DELETE for the ID given to the constructor; Execute starts the request and
 * Callback reports the outcome through one of two optional delegates.
 */
using UnityEngine;
using Facebook;

public class DeleteObject : FacebookAction
{
	public delegate void DeleteObjectSuccess( string response );
	DeleteObjectSuccess _success;
	string _objectID;

	public DeleteObject( string objectID, DeleteObjectSuccess success = null, FacebookAction.ErrorCallack fail = null){
		_success = success;
		this.fail = fail;
		_objectID = objectID;
	}
		
	public override void Execute(){
		FB.API( _objectID , HttpMethod.DELETE, Callback );			
	}
	
	protected override void Callback( FBResult result ){
		// An empty error string counts as success, and the raw response text goes to the success
		// delegate.
		if( string.IsNullOrEmpty( result.Error ) ){
			if( _success != null )
				_success( result.Text );
		}else
		if( fail != null )
			fail( result.Error );		
	}	
}
