/*
 * Spawns a timed series of effect prefabs on this object's bones, then destroys them and this
 * object once the last one's life time has run out. Start launches one HandleGenerate coroutine
 * per list entry. Each coroutine first raises f_LeftTime to cover its own delay plus life time. It
 * then waits, creates the prefab and places it. Die runs after f_LeftTime and sweeps up whatever
 * spawned objects still exist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BanFxEvent : MonoBehaviour
{
	public List<BanGenerateInfo> list_Generate;

	private List<GameObject> list_AllGenerated = new List<GameObject> ();

	private int total;

    public float f_DefaultFPS = 10f;
    private int _count;
    private int count
    {
        set { _count = value; }
        get { return _count; }
    }

    private float f_LeftTime;

	private void Start ()
	{
		if (this.list_Generate != null) {
			this.total += this.list_Generate.Count;
		}
        
		foreach (var aSG in list_Generate) {
            // The key frame is turned into seconds at f_DefaultFPS: key frame 5 at 10 FPS gives
            // 0.1 * 5 = 0.5 s.
            StartCoroutine(HandleGenerate(1 / this.f_DefaultFPS * aSG.keyFrame, aSG));
		}
		// Each StartCoroutine above runs synchronously up to its first yield, so f_LeftTime
		// already holds the largest delay plus lifeTime when Die is scheduled here.
		Invoke ("Die", f_LeftTime);
	}

	private void Die ()
	{
		foreach (var aGenerated in list_AllGenerated) {
			if (aGenerated != null) {
				Destroy (aGenerated);
			}
		}
		Destroy (base.gameObject);
	}

	private IEnumerator HandleGenerate (float delayTime, BanGenerateInfo aSG)
	{
        // This must run before the yield, or f_LeftTime would still be zero when Start calls
        // Invoke.
        if (f_LeftTime < (delayTime + aSG.lifeTime)) { f_LeftTime = (delayTime + aSG.lifeTime); }

		yield return new WaitForSeconds (delayTime);
		if (aSG.enable) {

			var temp = EmptyLoad.CreateObj (aSG.prefab);

			//设置为到节点的layer
			temp.layer = base.gameObject.layer;
			Transform [] transforms = temp.GetComponentsInChildren <Transform>();
			foreach (Transform aTrans in transforms)
			{
				aTrans.gameObject.layer = base.gameObject.layer;
			}

			list_AllGenerated.Add (temp);
			// The root renderer is hidden right after spawning, and an SMBugFixed component is
			// added to the object.
			if (temp.renderer != null) {
				temp.renderer.enabled = false;
				temp.AddComponent<SMBugFixed> ();
			}

			// If no child matches boneName, the effect is placed on this object's own transform.
			Transform targetTrans = GetBoneTransform (aSG.boneName);
			temp.transform.rotation = Quaternion.Euler (aSG.rotation);
			temp.transform.position = targetTrans.position + aSG.offset;
			if (aSG.followBone) {
				temp.transform.parent = targetTrans;
			}
			// A lifeTime of zero or less leaves the object alive until Die sweeps it up.
			if (aSG.lifeTime > 0f) {
				Destroy (temp, aSG.lifeTime);
			}
		}
        
        count++;
	}

	/// <summary>
	/// Returns the first transform whose name matches, searching this object and all its children,
	/// or this object's transform when none match.
	/// </summary>
	private Transform GetBoneTransform (string boneName)
	{
        Transform[] allTransform = base.gameObject.GetComponentsInChildren<Transform>();

        foreach (Transform aTransform in allTransform)
        {
            if (aTransform.name == boneName)
			{
                return aTransform;
			}
		}
		return base.transform;
	}
}
[System.Serializable]
public class BanGenerateInfo
{
	public GameObject prefab;

	public string boneName;

    public int keyFrame;

	public bool followBone;

	public float lifeTime;

	public Vector3 offset;

	public Vector3 rotation;

	public bool enable = true;
}
