/*
 * Reads the user's location name and id from the Graph API once the user_location permission is
 * held. Execute either sends the request or asks for that permission once, handing this action to
 * Permission. Callback parses the JSON reply and passes the id and name to the success delegate.
 */
using UnityEngine;
using Facebook;


public class GetLocation : FacebookAction
{
    public delegate void GetLocationSuccess(string id, string name);
    GetLocationSuccess _success;

    public GetLocation(GetLocationSuccess success = null, ErrorCallack fail = null)
    {
        _success = success;
        this.fail = fail;
    }


    public override void Execute()
    {
        bool exist = Permission.containsPermission(enumPermission.user_location);

        if (exist)
        {
            FB.API("me?fields=location", HttpMethod.GET, new FacebookDelegate(Callback));
        }
        else
        {
            // A later Execute that still lacks the permission fails with NoPermission instead of
            // asking a second time.
            if (askedPermission)
            {
                if (fail != null)
                    fail(FacebookError.NoPermission.ToString());

                return;
            }

            askedPermission = true;

            Permission login = new Permission();
            login.askPermission(enumPermission.user_location, this);
        }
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
            var dictionary = SimpleJSON.JSON.Parse(result.Text.ToString());

            string name = dictionary["location"]["name"];

            string id = dictionary["location"]["id"];

            if (_success != null)
            {
                _success(id, name);
            }
        }
    }

}
