/*
 * Retrieves the user's likes from /me/likes and returns IDs, names, categories and creation times
 * as four parallel arrays. Execute gates the request on the user_likes permission. It asks once
 * per instance and reports NoPermission on a later call if the permission is still missing.
 */
using UnityEngine;
using Facebook;
using SimpleJSON;

public class GetLikes : FacebookAction
{
	public delegate void GetLikesSuccess( string[] ids , string [] names , string[] categories , string[] createdTimes  );
	GetLikesSuccess _success;
		
	public GetLikes( GetLikesSuccess success = null, FacebookAction.ErrorCallack fail = null){
		_success = success;
		this.fail = fail;
	}

	public override void Execute(){
		bool havePermission = Permission.containsPermission(enumPermission.user_likes); 
		if( havePermission == true )
			FB.API( "/me/likes", HttpMethod.GET, Callback );			
		else{
			
			
			if( askedPermission == true){
				if( fail != null )
					fail( FacebookError.NoPermission.ToString() );
				
			}else
			{
				// The flag is set before asking, so any later Execute on this instance without the
				// permission fails instead of asking again.
				askedPermission = true;
				Permission permission = new Permission();
				permission.askPermission( enumPermission.user_likes , this );
			}			
		}
					
	}
		
	protected override void Callback( FBResult result ){

		if( result.Error != null )
		{
			if( fail != null )
				fail( result.Error );
						
		}
		else{

// The list is read from the top-level data array.
var json = JSON.Parse(result.Text.ToString());
// The four arrays share the index and length of data. An empty list gives empty arrays.
string []  ids = new string[json["data"].Count];
string []  names = new string[json["data"].Count];
string []  categories = new string[json["data"].Count];
string []  createdTimes = new string[json["data"].Count];
for (int i=0; i<json["data"].Count; i++) {
	categories[i] = (string)json["data"][i]["category"];
	names[i] = (string) json["data"][i]["name"];
	// created_time is kept as the raw string from the response, with no date parsing.
	createdTimes[i] = (string)json["data"][i]["created_time"];											
	ids[i] = (string) json["data"][i]["id"];					
}			
			
			
			if( _success != null )
				_success( ids , names , categories , createdTimes  );
		}
	}	
}
