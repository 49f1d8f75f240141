using UnityEngine;

/// <summary>
/// A player's head: the chosen head icon with the sex and VIP marks (VIP 0: no mark), or instead
/// the player's photo from the net (a url, or a social network id). Made from the
/// "TALVENOHeadView1" prefab; the photo is a TALVENONetImageView under it.
/// </summary>
public class TALVENOHeadView1 : MonoBehaviour
{
    const string SOCIAL_PICTURE_URL = "https://graph.facebook.com/{0}/picture";

    int _headIcon;
    int _sex;
    int _vip;
    TALVENONetImageView _photo;

    public int headICON
    {
        get { return _headIcon; }
        set { _headIcon = value; }
    }

    public int SexICON
    {
        get { return _sex; }
        set { _sex = value; }
    }

    public int vipICON
    {
        get { return _vip; }
        set { _vip = value; }
    }

    /// <summary>
    /// The photo; null until a url was given.
    /// </summary>
    public TALVENONetImageView photo
    {
        get { return _photo; }
    }

    /// <summary>
    /// Shows the photo at that url; an empty url shows the head icon.
    /// </summary>
    public void freshHeadViewWithUrl(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            ShowAvatar();
            return;
        }
        if (_photo == null)
        {
            GameObject go = new GameObject("Photo");
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            _photo = go.AddComponent<TALVENONetImageView>();
        }
        _photo.gameObject.SetActive(true);
        _photo.freshImageViewWith(url);
    }

    /// <summary>
    /// Shows the photo of the player's social network account; no id shows the head icon.
    /// </summary>
    public void freshHeadViewWithFbID(string fbID)
    {
        if (string.IsNullOrEmpty(fbID))
        {
            ShowAvatar();
            return;
        }
        freshHeadViewWithUrl(string.Format(SOCIAL_PICTURE_URL, fbID));
    }

    /// <summary>
    /// Back to the head icon.
    /// </summary>
    public void ShowAvatar()
    {
        if (_photo != null)
        {
            _photo.gameObject.SetActive(false);
        }
    }

    public static TALVENOHeadView1 CreateHeadView()
    {
        return TALVENO.YEComponent<TALVENOHeadView1>("TALVENOHeadView1");
    }
}
