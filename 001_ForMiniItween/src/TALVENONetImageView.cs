using System.Collections;
using UnityEngine;

/// <summary>
/// An image from the net (a friend's photo, an event's banner): freshImageViewWith downloads the
/// url and shows the picture once it has come; a later url replaces an earlier one still loading.
/// </summary>
public class TALVENONetImageView : MonoBehaviour
{
    string _url = string.Empty;
    Texture2D _image;
    string _error;

    public string url
    {
        get { return _url; }
    }

    /// <summary>
    /// The picture on show; null while it loads or when the download failed.
    /// </summary>
    public Texture2D image
    {
        get { return _image; }
    }

    public string error
    {
        get { return _error; }
    }

    public void freshImageViewWith(string imageUrl)
    {
        _url = imageUrl == null ? string.Empty : imageUrl;
        _image = null;
        _error = null;
        if (_url.Length == 0)
        {
            return;
        }
        StartCoroutine(LoadImage(_url));
    }

    IEnumerator LoadImage(string imageUrl)
    {
        WWW www = new WWW(imageUrl);
        yield return www;
        if (imageUrl != _url)
        {
            yield break;
        }
        if (www.error != null)
        {
            _error = www.error;
            Debug.LogWarning("image " + imageUrl + ": " + www.error);
            yield break;
        }
        _image = www.texture;
    }
}
