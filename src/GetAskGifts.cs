/*
 * Pulls the user's app requests and keeps only those whose data text has the form
 * "ask:<objectID>". It returns request IDs, object IDs, sender IDs and sender names as aligned
 * arrays.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook;
using SimpleJSON;

public class GetAskGifts : FacebookAction
{
	public delegate void GetAskGiftsSuccess( string [] ids , string [] objectID, string [] fromId , string [] fromName );
	GetAskGiftsSuccess _success;
		
	public GetAskGifts( GetAskGiftsSuccess success = null, FacebookAction.ErrorCallack fail = null){
		_success = success;
		this.fail = fail;
	}

	public override void Execute(){
		FB.API( "me/apprequests", HttpMethod.GET, Callback );			
	}
		
	protected override void Callback( FBResult result ){

		if( string.IsNullOrEmpty( result.Error ) ){

			
		// With no success delegate, the response is not parsed at all.
		if( _success != null ){					
				
			var json = JSON.Parse( result.Text.ToString());		
			var data = json["data"];			
					
			List< string > ids = new List<string >();
			List< string > objectIDs = new List<string >();
			List< string > fromIds = new List<string >();
			List< string > fromNames= new List<string >();				
			for (int i=0; i<data.Count; i++) {
				// A null data value becomes an empty string, which Split turns into the single
				// element "", so the ask test fails.
				string dataText = (string)data[i]["data"] ?? "";
				string [] gifts = dataText.Split(":".ToCharArray()); 
				
				// Example: "ask:123" splits into ["ask","123"], giving object ID 123; a bare "ask"
				// has length 1 and is skipped.
				if( gifts[0].Equals( "ask" ) && gifts.Length > 1 ){
				ids.Add( (string) data[i]["id"] );
				objectIDs.Add( gifts[1] );
				fromIds.Add( (string) data[i]["from"]["id"]  );	
				fromNames.Add( (string) data[i]["from"]["name"] );					
				}				
															
			}				
			
			_success( ids.ToArray() , objectIDs.ToArray() , fromIds.ToArray() , fromNames.ToArray() );		
		}				
			
		}else
		{
			Debug.Log(result.Error.ToString() );
			if( fail != null )	fail( result.Error );
		}
	}
}
