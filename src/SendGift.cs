using UnityEngine;
using Facebook;


using SimpleJSON;

/// <summary>
/// Sends a gift as an app request to at most 100 recipients.
/// </summary>
public class SendGift : FacebookAction
{
    public delegate void SendGiftSuccess(string response);

    SendGiftSuccess _success;

    string _message;
    string _title;
    string _objectID;
    string[] _Toids;
    string _kind;


    public SendGift( string title , string message , string objectId , string[] Toids = null ,  SendGiftSuccess success = null, ErrorCallack fail = null, string kind = "send")
    {
        _kind = kind;
        _success =  success;
        this.fail = fail;

        // A null list leaves the dialog to let the player pick recipients.
        _Toids = Toids;

        _message  = message;
        _objectID = objectId;
        _title = title;
    }


    public override void Execute()
    {
	    // The data value is the kind ("send", or "ask" for AskGift) then the object ID, e.g. "send:42",
	    // so a receiver can tell which object was sent or asked for.
	    FB.AppRequest( message : _message , to : _Toids , callback : Callback , data: _kind + ":" + _objectID, maxRecipients : 100 , title: _title );
    }

	override protected void Callback(FBResult result) {
		if (result.Error != null) 
		{
			Debug.Log (result.Error);
			if( fail != null )
				fail(result.Error);
		}
		else
		{
			Debug.Log (result.Text);
			if (_success != null) 
			{
				_success(result.Text);
			}
		}
	}

}
