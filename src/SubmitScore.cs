/*
 * Posts the user's score to the Graph API scores endpoint once publish_actions is held. Without
 * that permission, Execute asks for it once through Permission and passes this action along. A
 * later Execute that still lacks it fails with NoPermission.
 */
using UnityEngine;
using Facebook;

using System.Collections.Generic;

public class SubmitScore : FacebookAction
{
    public delegate void SubmitScoreSuccess(string response);
    SubmitScoreSuccess _success;

    int _score;


    public SubmitScore( int score ,SubmitScoreSuccess success = null, ErrorCallack fail = null)
    {
        _score = score;
        _success = success;
        this.fail = fail;
    }


    public override void Execute()
    {

        bool exist = Permission.containsPermission(enumPermission.publish_actions);
        if( exist )
        {

            // The score is sent as decimal text in the score field; for example 1500 is posted as
            // "1500".
            Dictionary<string ,string > condition = new Dictionary<string, string> 
            {
                {"score" , _score.ToString()}
            };



            FB.API("/me/scores", HttpMethod.POST, new FacebookDelegate(Callback) , condition );

        }
        else
        {
            if (askedPermission)
            {
                if (fail != null)
                    fail(FacebookError.NoPermission.ToString());

                return;
            }

            // Set before asking, so the next Execute cannot start a second permission request.
            askedPermission = true;

            Permission login = new Permission();
            login.askPermission(enumPermission.publish_actions, this);
        }


    }

    /// <summary>
    /// Both outcomes pass raw text on, either the error message or the reply body.
    /// </summary>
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
