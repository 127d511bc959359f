/*
 * Lists the user's Graph objects of one type, given at construction, and returns their ids, types
 * and titles as three parallel arrays. Execute builds the request path from the type, and Callback
 * turns the reply's data array into the arrays.
 */
using UnityEngine;
using Facebook;


public class GetObjects : FacebookAction
{
    public delegate void GetObjectsSuccess(string[] ids, string[] types, string[] titles);

    GetObjectsSuccess _success;
    string _type;

    public GetObjects(string type, GetObjectsSuccess success = null, ErrorCallack fail = null)
    {
        _success = success;
        this.fail = fail;
        _type = type;
    }


    public override void Execute()
    {
        FB.API("me/objects/" + _type, HttpMethod.GET, new FacebookDelegate(Callback));
    }


    override protected void Callback(FBResult result)
   {
        // A null or empty error string both count as success here.
        if (string.IsNullOrEmpty(result.Error))
        {
            // With no success delegate the reply is not parsed at all.
            if (_success != null)
            {
                Debug.Log(result.Text.ToString());

                var dictionary = SimpleJSON.JSON.Parse(result.Text.ToString());

                var data = dictionary["data"];

                // All three arrays are sized by data.Count, so index i in each refers to the same
                // object, and an empty data array gives three empty arrays.
                string[] ids = new string[data.Count];
                string[] types = new string[data.Count];
                string[] titles = new string[data.Count];


                for (int i = 0; i < data.Count; i++)
                {
                    ids[i] = data[i]["id"];
                    types[i] = data[i]["type"];
                    titles[i] = data[i]["title"];
                }

                _success(ids, types, titles);
            }
        }
        else if (fail != null)
        {
            fail(result.Error);
        }
    }
}
