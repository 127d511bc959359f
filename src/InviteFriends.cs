/*
 * Opens the app request dialog to invite friends, with a title, a message and a list of ids to
 * leave out, and passes the raw result text or the error text to the callbacks.
 */
using UnityEngine;
using Facebook;


public class InviteFriends : FacebookAction
{
    public delegate void InviteFriendsSuccess(string response);
    InviteFriendsSuccess _success;

    string _title;
    string _message;
    string[] _exclude;

    public InviteFriends(string title, string message, string[] exclude, InviteFriendsSuccess success, ErrorCallack fail)
    {
        _title = title;
        _message = message;
        _success = success;
        _exclude = exclude;
        this.fail = fail;
    }

    public override void Execute()
    {      
        
        // With to left null the dialog lets the user choose the recipients, and int.MaxValue puts
        // no practical cap on how many.
        FB.AppRequest(message: _message, to: null, filters: null, excludeIds: _exclude, maxRecipients: int.MaxValue,data:"INVITED", title: _title , callback: Callback);
    }

    override protected void Callback(FBResult result)
    {
        if (result.Error != null)
        {
            if (fail != null)
                fail(result.Error);
        }
        else
        {
            if (_success != null)
            {
                _success(result.Text);
            }
        }
    }

}
