/*
 * Reads the current user's app requests from /me/apprequests and returns them as five parallel
 * arrays: request ID, sender ID, recipient ID, data payload and message, all aligned by index.
 */
using UnityEngine;
using Facebook;
using SimpleJSON;
public class GetAllAppRequests : FacebookAction
{
	public delegate void GetAllAppRequestsSuccess( string[] ids , string[] fromIds , string[] toIds , string[] datas  , string[] messages);
	GetAllAppRequestsSuccess _success;
		
	public GetAllAppRequests( GetAllAppRequestsSuccess success = null, FacebookAction.ErrorCallack fail = null){
		_success = success;
		this.fail = fail;
	}

	public override void Execute(){
		FB.API( "/me/apprequests", HttpMethod.GET, Callback );			
	}
		
	protected override void Callback( FBResult result ){

		// Only a null error is treated as failure.
		if( result.Error != null )
		{
			if( fail != null )
				fail( result.Error );
						
		}
		else{
			
			var json = JSON.Parse( result.Text );
			string [] ids = new string[json["data"].Count];
			string [] fromIds = new string[json["data"].Count];
			string [] toIds = new string[json["data"].Count];	
			string [] datas = new string[json["data"].Count];						
			string [] messages = new string[json["data"].Count];						
			
			for (int i=0; i<json["data"].Count; i++) {
				ids[i] = (string)json["data"][i]["id"];
				// from and to are nested objects, and only their id fields are kept.
				fromIds[i] = (string)json["data"][i]["from"]["id"];
				toIds[i] = (string)json["data"][i]["to"]["id"];			
				// The request's data field is passed on as raw text, without splitting.
				datas[i] = (string)json["data"][i]["data"];						
				messages[i] = (string)json["data"][i]["message"];						
			}										
			
			if( _success != null )
				_success( ids, fromIds, toIds, datas , messages );
		}
	}	
}
