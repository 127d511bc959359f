/*
 * Fetches the app's achievement list from the Graph API and hands it to the success delegate as
 * eight parallel string arrays, one entry per achievement at the same index. Execute builds the
 * path from FB.AppId, and Callback parses the JSON with SimpleJSON.
 */
using UnityEngine;
using Facebook;
using SimpleJSON;

public class GetAllAchievements : FacebookAction
{
	public delegate void GetAllAchievementsSuccess(string[] urls , string[] types , string[] titles , string[] images , string[] description , string[] updated, string[] points, string[] ids);
	GetAllAchievementsSuccess _success;
		
	public GetAllAchievements( GetAllAchievementsSuccess success = null, FacebookAction.ErrorCallack fail = null){
		_success = success;
		this.fail = fail;
	}

	public override void Execute(){
		FB.API( "/" + FB.AppId + "/achievements", HttpMethod.GET, Callback );			
	}
		
	protected override void Callback( FBResult result ){

		// Only a null error is treated as failure here; an empty string falls through to parsing.
		if( result.Error != null )
		{
			if( fail != null )
				fail( result.Error );
						
		}
		else{
			
			var json = JSON.Parse( result.Text );
			// All eight arrays are sized from data's count, so an empty data list yields eight
			// empty arrays.
			string [] urls = new string[json["data"].Count];
			string [] types = new string[json["data"].Count];
			string [] titles = new string[json["data"].Count];	
			string [] images = new string[json["data"].Count];	
			string [] description = new string[json["data"].Count];	
			string [] updated = new string[json["data"].Count];	
			string [] points = new string[json["data"].Count];	
			string [] ids = new string[json["data"].Count];	
			
			for (int i=0; i<json["data"].Count; i++) {
				urls[i] = (string)json["data"][i]["url"];
				types[i] = (string)json["data"][i]["type"];
				titles[i] = (string)json["data"][i]["title"];			
				// Only the URL of the first entry in each achievement's image array is kept.
				images[i] = (string)json["data"][i]["image"][0]["url"];						
				description[i] = (string)json["data"][i]["description"];						
				updated[i] = (string)json["data"][i]["updated_time"];						
				// points is read from the achievement's own nested data object, not from the
				// top-level data list.
				points[i] = (string)json["data"][i]["data"]["points"];						
				ids[i] = (string)json["data"][i]["id"];							

			}			
			
			
			if( _success != null )
				_success( urls, types, titles, images , description, updated, points, ids );
		}
	}	
}
