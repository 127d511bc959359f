/*
 * Requests the deep link through FB.GetDeepLink and passes the result text to the success
 * delegate, or the error string to fail; either delegate may be null.
 */
using UnityEngine;
using Facebook;

public class GetDeepLink : FacebookAction
{
	public delegate void GetDeepLinkSuccess( string reponse );
	GetDeepLinkSuccess _success;
		
	public GetDeepLink( GetDeepLinkSuccess success = null, FacebookAction.ErrorCallack fail = null){
		_success = success;
		this.fail = fail;
	}

	public override void Execute(){
		FB.GetDeepLink( Callback );			
	}
		
	protected override void Callback( FBResult result ){

		if( result.Error != null )
		{
			if( fail != null )
				fail( result.Error );		
		}
		else{
			if( _success != null )	_success( result.Text );
		}
	}	
}
