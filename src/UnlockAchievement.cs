/*
 * Posts an achievement URL to the user's achievements through the Graph API and passes the raw
 * reply text or the error text to the callbacks.
 */
using UnityEngine;
using Facebook;

using System.Collections.Generic;

public class UnlockAchievement : FacebookAction
{
    public delegate void UnlockAchievementSuccess(string response);
    UnlockAchievementSuccess _success;

    string _url;

    public UnlockAchievement(string url , UnlockAchievementSuccess success = null, ErrorCallack fail = null)
    {
        _url = url;
        _success = success;
        this.fail = fail;
    }

    public override void Execute()
    {
        // With a null or empty URL nothing is sent and neither callback runs.
        if (string.IsNullOrEmpty(_url))
        {
            return;
        }

        // The Graph API identifies the achievement by this URL in the achievement field.
        Dictionary<string, string> _condition = new Dictionary<string, string> { { "achievement" , _url } };

        FB.API("/me/achievements", HttpMethod.POST, new FacebookDelegate(Callback), _condition);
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
