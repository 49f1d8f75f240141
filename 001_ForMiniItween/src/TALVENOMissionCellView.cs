/*
 * A row cell in a scrolling mission list. It shows a task's name and grade, plus either its
 * progress with a new badge or a cleared mark. CreateMissionCellView only instantiates the prefab;
 * the caller fills the cell through updateUIWithData.
 */
using UnityEngine;

public class TALVENOMissionCellView : TALVENOScrollViewCell 
{
	[SerializeField]
	MDSQYText lab_missionScore;
	[SerializeField]
	MDSQYText lab_missionName;
	[SerializeField]
	GameObject img_New;
	[SerializeField]
	MDSQYText lab_missionProgess;
	[SerializeField]
	GameObject img_clear;

	bool bInitView = false;

	void InitMissionCellView()
	{
		if(bInitView)
			return;
		bInitView = true;
	}
	
	public void updateUIWithData(TaskDataUI td)
	{
		lab_missionName.text = string.Empty +  td.configData.taskname;
		lab_missionScore.text = string.Empty + td.configData.grade;

		// Finished tasks hide the progress and the badge and show the clear mark. Other tasks show
		// "progress/times", for example "3/5" for progress 3 of 5.
		if(td.isFinish)
		{
			lab_missionProgess.gameObject.SetActiveRecursively(false);
			img_New.gameObject.SetActiveRecursively(false);
			img_clear.gameObject.SetActiveRecursively(true);
		}
		else
		{
			img_clear.gameObject.SetActiveRecursively(false);
			img_New.gameObject.SetActiveRecursively(true);
			lab_missionProgess.gameObject.SetActiveRecursively(true);
			lab_missionProgess.text = string.Empty + td.progress + "/" + td.configData.times;
		}
	}

	void Start () 
	{

	}
	
	void Update () 
	{
	
	}

	public static TALVENOMissionCellView CreateMissionCellView()
	{
		Object obj = TALVENO.YEObject("TALVENOMissionCellView");
		GameObject go = (GameObject)(Instantiate(obj));
		
		TALVENOMissionCellView item = go.GetComponent<TALVENOMissionCellView>();
		
		return item;
	}
}
