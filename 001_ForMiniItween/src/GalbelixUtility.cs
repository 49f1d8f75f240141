using UnityEngine;

/// <summary>
/// Helpers of the screens made with GalbelixLoadPrefab. EaseEffect swaps two views: the one
/// going out slides off to the right, the one coming in slides to the centre a moment later
/// (either may be null). SetShaderCanChangeColor gives an object's renderers the game's unlit
/// shader that takes a colour, so that a colour tween can fade or dim it.
/// </summary>
public static class GalbelixUtility
{
    const string COLOR_SHADER = "Unlit/REDCommonModel";
    const float IN_DELAY = 0.1f;

    public static void EaseEffect(GameObject inObj, GameObject outObj)
    {
        if (outObj != null)
        {
            SQYUIController.uiCtrlInstance.ObjectEase(outObj, Vector3.right * 100);
        }
        if (inObj != null)
        {
            SQYUIController.uiCtrlInstance.ObjectEaseDelay(inObj, Vector3.zero, IN_DELAY);
        }
    }

    public static void SetShaderCanChangeColor(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        Shader shader = Shader.Find(COLOR_SHADER);
        foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true))
        {
            foreach (Material m in r.materials)
            {
                m.shader = shader;
            }
        }
    }
}
