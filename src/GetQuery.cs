/*
 * Sends any Graph API path given at construction as a GET request and hands the raw reply text to
 * the success delegate, or the error text to fail.
 */
using UnityEngine;
using Facebook;


public class GetQuery : FacebookAction
{
    public delegate void GetQuerySuccess(string reponse);
    GetQuerySuccess _success;

    string _query;

    public GetQuery(string query, GetQuerySuccess success = null, ErrorCallack fail = null)
    {
        _query = query;
        _success = success;
        this.fail = fail;
    }

    public override void Execute()
    {
        FB.API(_query, HttpMethod.GET, new FacebookDelegate(Callback));
    }

    override protected void Callback(FBResult result)
    {
        // Only a non-null Error counts as failure, and the reply is passed on unparsed.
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
