using UnityEngine;
using System.Collections;

/// <summary>
/// A film of the tutorial (movieName, e.g. "FaZhen.ogg"), played full screen over the menu; its
/// end, or a tap that skips it (OnBtnSkip), is told once to myMovieFinish with the view's object,
/// which the listener destroys. No film player is had here (as BanPlayCG, the intro film), so the
/// film ends one frame after it starts. Made from the "TALVENOPlayCG" prefab.
/// </summary>
public class TALVENOPlayCG : MonoBehaviour
{
    public delegate void MovieFinish(object obj);

    public MovieFinish myMovieFinish;

    string _movieName = string.Empty;
    bool bFinished;

    public string movieName
    {
        get { return _movieName; }
    }

    void Start()
    {
        StartCoroutine(Play());
    }

    IEnumerator Play()
    {
        yield return null;
        Finish();
    }

    public void OnBtnSkip()
    {
        Finish();
    }

    void Finish()
    {
        if (bFinished)
        {
            return;
        }
        bFinished = true;
        if (myMovieFinish != null)
        {
            myMovieFinish(gameObject);
        }
    }

    public static TALVENOPlayCG CreatePlayCG(string movieName)
    {
        TALVENOPlayCG view = TALVENO.YEComponent<TALVENOPlayCG>("TALVENOPlayCG");
        if (view == null)
        {
            return null;
        }
        view._movieName = movieName == null ? string.Empty : movieName;
        return view;
    }
}
