/*
 * Uploads a saved image file to the user's photos with a message, after checking that both
 * publish_actions and user_photos are held. When either one is missing, Execute asks once for both
 * through Permission and hands this action along. A later Execute that still lacks them fails with
 * NoPermission.
 */
using UnityEngine;
using Facebook;

using System.IO;

public class SendScreenShot : FacebookAction
{
    public delegate void SendScreenShotSuccess(string response);
    SendScreenShotSuccess _success;

    string _message;
    string _name;

    public SendScreenShot( string message , string name, SendScreenShotSuccess success = null, ErrorCallack fail = null)
    {
        _message = message;
        _name = name;
        _success = success;
        this.fail = fail;
    }


    public override void Execute()
    {  
		bool permis_publish = Permission.containsPermission(enumPermission.publish_actions );
		bool permis_image = Permission.containsPermission (enumPermission.user_photos);

        if ( permis_publish && permis_image )
        {
		      	// The name is resolved under Application.persistentDataPath, so the image must
		      	// already be saved there, or File.ReadAllBytes throws.
		      	string _filePath = Application.persistentDataPath + "/" + _name;
		        byte[] _screenshot = File.ReadAllBytes(_filePath);
		        WWWForm _form = new WWWForm();
		        // The bytes go in the multipart field image, with the full path as the file name.
		        _form.AddBinaryData("image", _screenshot, _filePath);
		        _form.AddField("message" , _message );
		        FB.API("me/photos", HttpMethod.POST, new FacebookDelegate(Callback), _form);
        }
        else
        {
            if( askedPermission )
            {
                if (fail != null)
                    fail(FacebookError.NoPermission.ToString());

                return;
            }

            askedPermission = true;
          
            Permission login = new Permission();
             login.askPermissions(new enumPermission[]{ enumPermission.publish_actions, enumPermission.user_photos }, this);
            
        }

    }


	override protected void Callback(FBResult result) {
		if (result.Error != null) 
		{
			if( fail != null )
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
