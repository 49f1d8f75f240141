/*
 * Spawns prefab_Text, sets its TextMesh text from BanStringController and parents it to this
 * object with f_Scale applied. When BanBattle.g_B_UseBall is set, i_StringID is used. Otherwise
 * the PVP battle type picks the friend or the normal ID.
 */
using UnityEngine;

public class BanGenerateTextMesh : MonoBehaviour {

	public int i_StringID;
	public int i_PvpNormalID;
	public int i_PvpFriendID;

	public GameObject prefab_Text;

	public float f_Scale = 1f;

	void Start ()
	{
		var generatedGameObject = EmptyLoad.CreateObj (prefab_Text) as GameObject;

		if (BanBattle.g_B_UseBall) {
			generatedGameObject.GetComponent<TextMesh> ().text = BanStringController.Instance.GetString (i_StringID);
		} else {
			if (PVPDataManager.Instance.readyInfo.type == EPVPBattleType.Friend) {
				// A negative ID means no string for this battle type, so the text is cleared.
				if (i_PvpFriendID >= 0) {
					generatedGameObject.GetComponent<TextMesh> ().text = BanStringController.Instance.GetString (i_PvpFriendID);
				} else {
					generatedGameObject.GetComponent<TextMesh> ().text = string.Empty;
				}
			} else {
				if (i_PvpNormalID >= 0) {
					generatedGameObject.GetComponent<TextMesh> ().text = BanStringController.Instance.GetString (i_PvpNormalID);
				} else {
					generatedGameObject.GetComponent<TextMesh> ().text = string.Empty;
				}
			}
		}

		// Scales the prefab's own scale, so f_Scale 2 doubles whatever the prefab was authored at.
		generatedGameObject.transform.localScale *= f_Scale;
		generatedGameObject.transform.position = base.transform.position;
		generatedGameObject.transform.parent = base.transform;
	}
}
