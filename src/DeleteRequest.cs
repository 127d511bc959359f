/*
 * Deletes an item by ID with a Graph API DELETE request, then passes the response text to the
 * success delegate or the error to fail.
 */
using UnityEngine;
using Facebook;

public class DeleteRequest : FacebookAction
{
	public delegate void DeleteRequestSuccess( string r );
	DeleteRequestSuccess _success;
	string _id;
		
	public DeleteRequest( string id, DeleteRequestSuccess success = null, FacebookAction.ErrorCallack fail = null){
		_success = success;
		this.fail = fail;
		_id = id;
	}

	public override void Execute(){
		FB.API( _id , HttpMethod.DELETE, Callback );			
	}
	
	protected override void Callback( FBResult result ){
		
		// Either delegate may be null; the matching outcome is then dropped silently.
		if( string.IsNullOrEmpty( result.Error ) ){
			if( _success != null )
				_success( result.Text );
		}else
		if( fail != null )
			fail( result.Error );		
	}
}
