/*
 * Logs the user in with a fixed set of read and publish permissions. Once logged in, it reports
 * success and then refreshes the permission list through Permission.getApiPermissions. A result
 * that leaves the user logged out is reported as Cancelled.
 */
using UnityEngine;
using System.Text;
using Facebook;


public class Login : FacebookAction
{
    public delegate void LoginSuccess(string reponse);
    LoginSuccess _success;


	public Login(LoginSuccess success = null, ErrorCallack fail = null)
    {
        _success = success;
        this.fail = fail;
    }

    public override void Execute()
    {

        // The scope is a single comma-separated string of enumPermission names.
        StringBuilder _permis = new StringBuilder();
        _permis.Append(enumPermission.public_profile.ToString());
        _permis.Append(",");
        _permis.Append(enumPermission.email.ToString());
        _permis.Append(",");
        _permis.Append(enumPermission.user_friends.ToString());

        _permis.Append(",");
        _permis.Append(enumPermission.publish_actions.ToString());
        _permis.Append(",");


        FB.Login(_permis.ToString(), Callback);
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
            // A result with no error does not prove that a login happened, so FB.IsLoggedIn is
            // checked before success is reported.
            if (!FB.IsLoggedIn)
            {
                if (fail != null)
                    fail(FacebookError.Cancelled.ToString());

                return;
            }

            if (_success != null)
            {
                _success(result.Text);
            }

				Permission.getApiPermissions();


        }
    }

}
