/*
 * Opens a feed post dialog filled from ten values given at construction, such as the target id, a
 * link, a picture, texts and an action link. It passes the raw result text or the error text to
 * the callbacks.
 */
using UnityEngine;
using Facebook;


public class StatusFeed : FacebookAction
{
    public delegate void StatusFeedSuccess(string response);
    StatusFeedSuccess _success;

    string _feedToId;
    string _feedLink;
    string _pictureLink;
    string _name;
    string _caption;
    string _description;
    string _feedMediaSource;
    string _feedActionName;
    string _feedActionLink;
    string _feedRef;



    // constructor
    public StatusFeed(string feedToId , string feedLink , string pictureLink , string name , string caption , string description , string feedMediaSource , string feedActionName , string feedActionLink , string feedRef  ,StatusFeedSuccess success = null, ErrorCallack fail = null)
    {
        _feedToId = feedToId;
        _feedLink = feedLink;

        _pictureLink = pictureLink;
        _name = name;
        _caption = caption;
        _description = description;

        _feedMediaSource = feedMediaSource;
        _feedActionName = feedActionName;
        _feedActionLink = feedActionLink;

        _feedRef = feedRef;
        _success = success;

        this.fail = fail;
    }



    public override void Execute()
    {
        // Named arguments pair each field with its FB.Feed parameter, so the constructor's order
        // need not match the call's; for example picture gets _pictureLink and reference gets
        // _feedRef.
        FB.Feed(toId: _feedToId , link: _feedLink  ,name :  _name , caption: _caption , description: _description , picture: _pictureLink , mediaSource: _feedMediaSource, actionName: _feedActionName ,actionLink: _feedActionLink , reference: _feedRef, callback:Callback);


    }

    override protected void Callback(FBResult result)
    {


        // Only a non-null Error goes to fail, and any other result goes to the success delegate
        // whatever its text.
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
