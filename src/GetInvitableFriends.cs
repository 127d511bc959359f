/*
 * Lists friends from /me/invitable_friends once the user_friends permission is present, and
 * returns their IDs and names as two index-aligned arrays.
 */
using UnityEngine;
using Facebook;
using SimpleJSON;

public class GetInvitableFriends : FacebookAction
{
	public delegate void GetInvitableFriendsSuccess( string[] ids , string[] names );
	GetInvitableFriendsSuccess _success;
		
	public GetInvitableFriends( GetInvitableFriendsSuccess success = null, FacebookAction.ErrorCallack fail = null){
		_success = success;
		this.fail = fail;
	}

	public override void Execute(){	
		bool havePermission = Permission.containsPermission(enumPermission.user_friends); 
		if( havePermission == true )
			FB.API( "/me/invitable_friends", HttpMethod.GET, Callback );			
		else
		{
			// On the same instance, a later Execute made after permission was already asked for,
			// and is still missing, goes straight to fail with NoPermission instead of asking
			// again.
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
			
			// names and ids are filled from the same entry at each index, so names[i] belongs to
			// ids[i].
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
