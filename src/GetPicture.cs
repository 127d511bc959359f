/*
 * Fetches a 128 by 128 picture URL for an ID through the Graph API, downloads the image and caches
 * it by ID in a static dictionary shared by every GetPicture. Execute answers from the cache when
 * it can. Otherwise Callback reads the URL from the JSON and starts a coroutine on
 * FacebookPlugin.Instance, which downloads the texture, stores it and calls the success delegate.
 * Failures call fail with the ID, not with an error text.
 */
using UnityEngine;
using System.Collections;
using Facebook;
using System.Collections.Generic;

using System;

using SimpleJSON;

public class GetPicture : FacebookAction
{
    public delegate void GetPictureSuccess(string id, string url, Texture2D texture);
    GetPictureSuccess _success;


    [Serializable]
    public class Pict
    {
        public string url;
        public Texture2D texture;

        public Pict(string _url, Texture2D _texture)
        {
            url = _url;
            texture = _texture;
        }
    }

    /// <summary>
    /// Keyed by the requested ID, and nothing in this class removes entries, so a cached picture is
    /// reused by later requests.
    /// </summary>
    public static Dictionary<string, Pict> pictures = new Dictionary<string, Pict>();

    string _url;
    string _ID;

    //constructor
    public GetPicture(string ID, GetPictureSuccess success, ErrorCallack fail)
    {
        _ID = ID;
        _success = success;
        this.fail = fail;
    }

    public override void Execute()
    {
        if (pictures.ContainsKey(_ID))
        {
            if (_success != null)
                _success(_ID, pictures[_ID].url, pictures[_ID].texture);
            return;
        }

        // With redirect=false the API answers with JSON holding the image URL rather than the
        // image itself.
        FB.API(_ID + "/picture?redirect=false&width=128&height=128", HttpMethod.GET, new FacebookDelegate(Callback));
    }


    override protected void Callback(FBResult result)
    {
        if (result.Error != null)
        {
            if (fail != null)
                fail(_ID);
        }
        else
        {
            var dictionary = JSON.Parse(result.Text);

            _url = (string)dictionary["data"]["url"];

            // _url is kept on the instance so that the coroutine can read it after Callback
            // returns.
            FacebookPlugin.Instance.StartCoroutine(getTextureByUrl());
           
        }
    }

    IEnumerator getTextureByUrl()
    {
        WWW www = new WWW(_url);
        yield return www;

        Texture2D texture = www.texture;
        if (texture == null)
        {
            if (fail != null)
                fail(_ID);
        }
        else
        {
            // Two requests for the same ID may overlap; only the first result is cached, though
            // both callers get their own texture. A caller gets the texture that it caches.
            if (!pictures.ContainsKey(_ID))
                pictures.Add(_ID, new Pict(_url, texture));

            if (_success != null)
            {
                _success(_ID, _url, texture);
            }
        }


    }

}
