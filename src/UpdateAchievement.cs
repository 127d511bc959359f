/*
 * Posts a single name and value pair to the Graph API object or path given as the id, and passes
 * the raw reply text or the error text to the callbacks.
 */
using UnityEngine;
using Facebook;

using System.Collections.Generic;


public class UpdateAchievement : FacebookAction
{
    public delegate void UpdateAchievementSuccess(string response);
    UpdateAchievementSuccess _success;

    string _id;

    string _name;
    string _value;

    public UpdateAchievement( string id , string name, string value, UpdateAchievementSuccess success = null, ErrorCallack fail = null)
    {
        _id = id;
        _name = name;
        _value = value;

        _success = success;
        this.fail = fail;
    }

    public override void Execute()
    {
        // Each request sends exactly one field; for example, name "score" and value "10" post
        // score=10 to the id. A null name makes the dictionary initializer throw.
        Dictionary<string, string> _condition = new Dictionary<string, string> { { _name , _value } };
        FB.API(_id, HttpMethod.POST, new FacebookDelegate(Callback) , _condition);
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
