/*
 * Sends a POST to any Graph API path with the given form fields and passes the raw reply text or
 * the error text to the callbacks.
 */
using UnityEngine;
using Facebook;
using System.Collections.Generic;


public class PostQuery : FacebookAction
{
    public delegate void PostQuerySuccess(string reponse);
    PostQuerySuccess _success;

    string _query;
    Dictionary<string, string> _data;

    public PostQuery(string query, Dictionary<string, string> data , PostQuerySuccess success = null, ErrorCallack fail = null)
    {
        _query = query;
        _data = data;
        _success = success;
        this.fail = fail;
    }

    public override void Execute()
    {
        // The dictionary is held by reference, so changes made to it before Execute are included
        // in the request.
        FB.API(_query, HttpMethod.POST, new FacebookDelegate(Callback), _data);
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
