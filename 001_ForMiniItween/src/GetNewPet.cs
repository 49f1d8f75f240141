/*
 * Spawns the new-pet banner from its prefab, puts the given name in its title, and pops it in and
 * out. fadeIn places it at z = -6, grows it from zero to full scale over 0.25 s, and starts
 * fadeOut. fadeOut waits 2 s and then shrinks it back to zero over 0.25 s.
 */
using UnityEngine;
using System.Collections;

public class GetNewPet : MonoBehaviour
{
    [SerializeField]
    private MDSQYText txtTitle;

    private void fadeIn()
    {
        gameObject.transform.position = new Vector3(0,0,-6);
        gameObject.transform.localScale = Vector3.zero;
        MiniItween.ScaleTo(gameObject, new Vector3(1, 1, 1), 0.25f);
        StartCoroutine(fadeOut());
    }

    private IEnumerator fadeOut()
    {
        yield return new WaitForSeconds(2);
        MiniItween.ScaleTo(gameObject, Vector3.zero, 0.25f);
    }

    public static GetNewPet getInstance(string name)
    {
        GameObject o = GameObject.Instantiate(PrefabLoader.getPrefab("Pack/quavedex/NewPet", LoadType.GAMEOBJECT)) as GameObject;
        GetNewPet gnp = o.GetComponent<GetNewPet>();
        gnp.txtTitle.text = name;
        gnp.fadeIn();
        return gnp;
    }
}
