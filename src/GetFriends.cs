/*
 * Fetches the user's friend list from /me/friends after checking the user_friends permission, and
 * returns friend IDs and names as two arrays aligned by index. Without the permission, the first
 * Execute asks for it and a repeat call reports NoPermission.
 */
using UnityEngine;
using Facebook;
using SimpleJSON;

public class GetFriends : FacebookAction
{
	public delegate void GetFriendsSuccess( string[] ids , string[] names );
	GetFriendsSuccess _success;
		
	public GetFriends( GetFriendsSuccess success = null, FacebookAction.ErrorCallack fail = null){
		_success = success;
		this.fail = fail;
	}

	public override void Execute(){
		bool havePermission = Permission.containsPermission(enumPermission.user_friends); 		
		// Logs the result of the permission check on every Execute.
		Debug.Log( "I have friend persission : "+havePermission );
		if( havePermission == true )
			FB.API( "/me/friends", HttpMethod.GET, Callback );			
		else
		{
			if( askedPermission == true){
				if( fail != null )
					fail( FacebookError.NoPermission.ToString() );
				
			}else
			{
				askedPermission = true;
				Permission permission = new Permission();
				permission.askPermission( enumPermission.user_friends , this );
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
			
			var json = JSON.Parse( result.Text.ToString() );
			// Both arrays take data's count, so an empty list gives two empty arrays.
			string [] names = new string[json["data"].Count];
			string [] ids = new string[json["data"].Count];
			for (int i=0; i<json["data"].Count; i++) {
				names[i] = (string)json["data"][i]["name"];
				ids[i] = (string)json["data"][i]["id"];							
			}						
			
			if( _success != null )
				_success( ids , names );
		}
	}
	
}
