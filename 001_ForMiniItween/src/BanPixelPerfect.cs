// Two-picture switch button (off / on picture): each NextPicture call flips it.
using UnityEngine;

public class BanPixelPerfect : MonoBehaviour
{
    public GameObject[] pictures = new GameObject[0];
    public int i_CurPicture;

    /// <summary>
    /// Flips to the other picture. Callers pass 1 when the player pressed this button and 0 when
    /// the setting changed elsewhere (the options view, the saved speed setting); both flip.
    /// </summary>
    public void NextPicture(int byPress)
    {
        i_CurPicture = 1 - i_CurPicture;
        for (int i = 0; i < pictures.Length; i++)
        {
            if (pictures[i] != null)
            {
                pictures[i].SetActive(i == i_CurPicture);
            }
        }
    }
}
