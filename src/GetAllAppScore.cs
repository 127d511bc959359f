/*
 * Loads the app's score list and returns player IDs, names and integer scores in parallel arrays.
 * Execute first checks the user_friends permission. Without it, the first call asks for it, and a
 * later call reports NoPermission through fail.
 */
using UnityEngine;
using Facebook;
using SimpleJSON;

public class GetAllAppScore : FacebookAction
{
	public delegate void GetAllAppScoreSuccess( string[] ids, string[] names , int[] scores);
	GetAllAppScoreSuccess _success;
		
	public GetAllAppScore( GetAllAppScoreSuccess success = null, FacebookAction.ErrorCallack fail = null){
		_success = success;
		this.fail = fail;
	}

	public override void Execute(){
		
		bool havePermission = Permission.containsPermission(enumPermission.user_friends); 
		if( havePermission == true ){
			FB.API( "/"+FB.AppId+"/scores", HttpMethod.GET, Callback );			
		}else{
			
			
			// askedPermission stays true once set, so this instance requests the permission at
			// most once.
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
			string [] ids = new string[json["data"].Count];
			string [] names = new string[json["data"].Count];
			int [] scores = new int[json["data"].Count];			
			
			for (int i=0; i<json["data"].Count; i++) {
				
				ids[i] = (string)json["data"][i]["user"]["id"];
				names[i] = (string)json["data"][i]["user"]["name"];		
				// Scores arrive as strings and go through int.Parse, so "1500" becomes 1500, while
				// non-numeric text throws.
				scores[i] = int.Parse( (string)json["data"][i]["score"]);		
						
			}			
			
			
			if( _success != null )
				_success( ids , names , scores );
		}
	}	
}
