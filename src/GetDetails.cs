/*
 * Reads the current user's profile from /me and passes ten fields to the success delegate as
 * separate strings, including the IDs and names of hometown and location.
 */
using UnityEngine;
using Facebook;
using SimpleJSON;

public class GetDetails : FacebookAction
{
	public delegate void GetDetailsSuccess( string id , string name , string link , string hometownId , string hometownName , string locationId , string locationName , string gender , string timezone , string username );
	GetDetailsSuccess _success;
	
	/// <summary>
	/// Unlike the sibling actions, both delegates must be passed here, though Callback still
	/// tolerates null.
	/// </summary>
	public GetDetails( GetDetailsSuccess success , FacebookAction.ErrorCallack fail){
		_success = success;	
		this.fail = fail;
	}
	
	public override void Execute(){
		FB.API( "/me", HttpMethod.GET, Callback );			
	}
			
	protected override void Callback( FBResult result ){

		if( result.Error != null )
		{
			if( fail != null )
				fail( result.Error );
		}
		else{
			
			var details = JSON.Parse( result.Text );								
			// The argument order here must match the GetDetailsSuccess signature, since every
			// argument is an untyped string.
			if( _success != null )
							_success(  		(string) details["id"] , 
											(string) details["name"] , 
											(string) details["link"] , 
											(string) details["hometown"]["id"] , 
											(string) details["hometown"]["name"] , 
											(string) details["location"]["id"] , 
											(string) details["location"]["name"] , 
											(string) details["gender"] , 
											(string) details["timezone"] , 
											(string) details["username"] );				
		}
	}	
}
