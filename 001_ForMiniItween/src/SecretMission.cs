using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The battle mission of the day (a main task not finished yet): its name, its progress out of
/// 100 and its steps with the progress of each. Made from the "SecretMission" prefab.
/// </summary>
public class SecretMission : MonoBehaviour
{
    MainTaskUI _task;

    public MainTaskUI task
    {
        get { return _task; }
    }

    public string taskName
    {
        get { return _task != null && _task.MainTaskName != null ? _task.MainTaskName : string.Empty; }
    }

    public int progress
    {
        get { return _task != null ? _task.totalProgress : 0; }
    }

    public List<MainSubTaskData> steps
    {
        get { return _task != null ? _task.ListConfig : new List<MainSubTaskData>(); }
    }

    public static SecretMission Create(MainTaskUI task)
    {
        SecretMission view = TALVENO.YEComponent<SecretMission>("SecretMission");
        if (view == null)
        {
            return null;
        }
        view.RefreshData(task);
        return view;
    }

    public void RefreshData(MainTaskUI task)
    {
        _task = task;
    }

    public void DeleteMe()
    {
        Destroy(gameObject);
    }
}
