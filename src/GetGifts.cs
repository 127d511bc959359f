/*
 * Reads the user's app requests and keeps only those whose data text starts with "send:". It
 * returns request IDs, the object ID after the colon, and sender IDs and names as aligned arrays.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook;
using SimpleJSON;

public class GetGifts : FacebookAction
{
	public delegate void GetGiftsSuccess( string [] ids , string [] objectID, string [] fromId , string [] fromName);
	GetGiftsSuccess _success;
		
	public GetGifts( GetGiftsSuccess success = null, FacebookAction.ErrorCallack fail = null){
		_success = success;
		this.fail = fail;
	}

	public override void Execute(){
		FB.API( "me/apprequests", HttpMethod.GET, Callback );			
	}
		
	protected override void Callback( FBResult result ){

		if( string.IsNullOrEmpty( result.Error ) ){

			
		// Parsing is skipped when there is no success delegate to receive it.
		if( _success != null ){					
				
			var json = JSON.Parse( result.Text.ToString());		
			var data = json["data"];			
					
			List< string > ids = new List<string >();
			List< string > objectIDs = new List<string >();
			List< string > fromIds = new List<string >();
			List< string > fromNames= new List<string >();				
			for (int i=0; i<data.Count; i++) {
				string dataText = (string)data[i]["data"] ?? "";
				string [] gifts = dataText.Split(":".ToCharArray()); 
				
				// Example: "send:42" gives object ID 42, while "ask:42" or a bare "send" is left
				// out, so the arrays can be shorter than data.
				if( gifts[0].Equals( "send" ) && gifts.Length > 1 ){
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
			// The error is logged before fail runs, so it appears even when no fail delegate is
			// set.
			Debug.Log(result.Error.ToString() );
			if( fail != null )	fail( result.Error );
		}
	}
}
