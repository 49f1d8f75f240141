/*
 * Swaps the MeshFilter mesh among a serialized list by index, also while editing. Awake registers
 * the object with TALVENOMemoryManager using memoryLinkView, and Start reassigns each shared
 * material's main texture to itself once. In the editor, Update applies meshIndex whenever it
 * differs from the last applied index.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class SQYFBXSprite : MonoBehaviour {

	[SerializeField]
	List<Mesh> listMeshs;
	[SerializeField]
	int meshIndex = 0;
	
	int mOldMeshIndex = 0;
	
	[SerializeField]
	private int memoryLinkView = -1;//默认不链接
	
	private bool bReuse = true;
	void Start ()
	{
		if (bReuse == true)
		{
			bReuse = false;
			if(this.renderer != null && this.renderer.sharedMaterials != null && this.renderer.sharedMaterials.Length > 0)
			{
				for(int i = 0;i<this.renderer.sharedMaterials.Length;i++)
				{
					if(this.renderer.sharedMaterials[i] != null)
					{
						this.renderer.sharedMaterials[i].mainTexture = this.renderer.sharedMaterials[i].mainTexture;	
					}
				}
			}
		}
		
	}

	void Awake()
	{
		TALVENOMemoryManager.Shared ().CheckObject (this.gameObject, this.memoryLinkView);
	}
	
	void Update ()
	{
		if(Application.isEditor && meshIndex != mOldMeshIndex)
		{
			SetMeshWithIndex(meshIndex);
		}
			
	}
	
	public void SetMeshWithIndex(int index)
	{
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		if(meshFilter != null && listMeshs != null && index >= 0 && index < listMeshs.Count)
		{
			meshFilter.mesh = listMeshs[index];
			
			mOldMeshIndex = index;
			meshIndex = index;	
		}
		else
		{
			// An invalid index, such as 7 with three meshes, changes nothing but is recorded so
			// that Update stops retrying it.
			mOldMeshIndex = meshIndex;
		}
	}
}
