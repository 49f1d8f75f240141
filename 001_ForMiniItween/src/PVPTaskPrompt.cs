using UnityEngine;

/// <summary>
/// The notice of the PVP task that PVPSystem shows once when the player comes to the arena: the
/// task (describe), its honour reward (text 16714, "#" the honour) and the progress (text 16716,
/// "@" done of "#" needed), or that it is finished. A tap on OK closes it. Made from the
/// "PVPTaskPrompt" prefab (GalbelixLoadPrefab).
/// </summary>
public class PVPTaskPrompt : MonoBehaviour
{
	public MDSQYText taskTitlePrompt;
	public MDSQYText taskRewardPrompt;
	public MDSQYText taskProgressPrompt;

	PVPTaskInfo mTask;
	string mTitle = string.Empty;
	string mReward = string.Empty;
	string mProgress = string.Empty;

	public PVPTaskInfo task
	{
		get { return mTask; }
	}

	public string titleText
	{
		get { return mTitle; }
	}

	public string rewardText
	{
		get { return mReward; }
	}

	public string progressText
	{
		get { return mProgress; }
	}

	public void ShowTaskPrompt(PVPTaskInfo info)
	{
		mTask = info;
		mTitle = info.describe == null ? string.Empty : info.describe;
		mReward = StringsController.GetString(16714).Replace("#", info.honor.ToString());
		mProgress = info.finish ? string.Empty
			: StringsController.GetString(16716).Replace("@", info.count.ToString()).Replace("#", info.totleCount.ToString());
		SetText(taskTitlePrompt, mTitle);
		SetText(taskRewardPrompt, mReward);
		SetText(taskProgressPrompt, mProgress);
		if (taskProgressPrompt != null)
		{
			taskProgressPrompt.gameObject.SetActive(!info.finish);
		}
		gameObject.SetActive(true);
	}

	void SetText(MDSQYText label, string text)
	{
		if (label != null)
		{
			label.text = text;
		}
	}

	void OnBtnOk()
	{
		Destroy(gameObject);
	}
}
