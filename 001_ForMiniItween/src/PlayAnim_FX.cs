// Drives the animation state of a pet model in the battle and show scenes.
using UnityEngine;

public class PlayAnim_FX : MonoBehaviour
{
    /// <summary>The element of the model, which picks the backdrop of the show screen.</summary>
    public enum teamType
    {
        None,
        Fire,
        Water,
        Wood,
        Light,
        Dark,
    }

    // Length of each clip in seconds; a clip that ends goes back to "idle".
    public const float ATTACK_LENGTH = 1.0f;
    public const float SKILL_LENGTH = 1.5f;
    public const float INJURE_LENGTH = 0.5f;
    public const float FREE_LENGTH = 1.0f;
    public const float TOUCH_LENGTH = 1.0f;
    public const float UPSTAGE_LENGTH = 1.0f;

    public teamType Team_Type;

    // Size of the model in the battle (wide x, height y, long z), its centre offset, and its size
    // in PVP and on the show screen.
    public float Scaleplate_Wide = 1f;
    public float Scaleplate_Height = 1f;
    public float Scaleplate_Long = 1f;
    public float Scaleplate_PVP_Wide = 1f;
    public float Scaleplate_PVP_Height = 1f;
    public float Scaleplate_PVP_Long = 1f;
    public Vector3 ScaleplateOffset = Vector3.zero;
    public float OneShow_Height;

    // Camera the show screen takes for a single model.
    public bool CamearDataKey;
    public Vector3 CamearDataPos = Vector3.zero;
    public Vector3 CamearDataRot = Vector3.zero;
    public float CamearDataFOV;
    public GameObject CameraFx_IN;
    public bool UpShowKey = true;

    // The health-bar width wanted over the model, and where the skill name slides in from.
    public bool b_WangShuNeed;
    public float f_FinalWangShuLength;
    public Vector3 leftPos_Alter = Vector3.zero;
    public Vector3 rightPos_Alter = Vector3.zero;

    public FxLife[] myFXLife = new FxLife[0];
    public bool FX_Main_key = true;
    public GameObject prefab_Soul;

    public int i_Num;
    public bool b_UseRandAmin = true;
    public bool b_StandAlone;
    public bool b_WillDie;

    private string curAnim = "idle";

    public string GetCurAnim()
    {
        return curAnim;
    }

    public void Idle()
    {
        CancelInvoke("Idle");
        if (!b_WillDie)
        {
            curAnim = "idle";
        }
    }

    public void Attack(bool bRemote = false)
    {
        Play("attack", ATTACK_LENGTH);
    }

    public void Skill()
    {
        if (Play("skill", SKILL_LENGTH) && CameraFx_IN != null)
        {
            Instantiate(CameraFx_IN, transform.position, Quaternion.identity);
        }
    }

    public void SkillDelay(float delay)
    {
        Invoke("Skill", delay);
    }

    public void Injure()
    {
        Play("injure", INJURE_LENGTH);
    }

    public void Free1()
    {
        Play("free1", FREE_LENGTH);
    }

    public void Free2()
    {
        Play("free2", FREE_LENGTH);
    }

    public void Touch()
    {
        Play("touch", TOUCH_LENGTH);
    }

    public void UpStage()
    {
        Play("upstage", UPSTAGE_LENGTH);
    }

    /// <summary>
    /// Leaves the stage: the model stops animating and its soul rises, if it has one.
    /// </summary>
    public void DownStage()
    {
        Leave("downstage");
    }

    public void Die()
    {
        Leave("die");
    }

    public void DelayDestroy(float time)
    {
        Destroy(gameObject, time);
    }

    /// <summary>
    /// A model shown alone (a summon, a sheep) goes back under the battle's control once its skill
    /// clip has played.
    /// </summary>
    public void DelayDisableStandAlone()
    {
        Invoke("DisableStandAlone", SKILL_LENGTH);
    }

    private void DisableStandAlone()
    {
        b_StandAlone = false;
    }

    /// <summary>
    /// The collider the battle's touch ray hits: the model's box, standing on its feet.
    /// </summary>
    public void GenerateCollider()
    {
        BoxCollider box = gameObject.GetComponent<BoxCollider>();
        if (box == null)
        {
            box = gameObject.AddComponent<BoxCollider>();
        }
        box.size = new Vector3(Scaleplate_Wide, Scaleplate_Height, Scaleplate_Long);
        box.center = ScaleplateOffset + new Vector3(0f, Scaleplate_Height * 0.5f, 0f);
    }

    private bool Play(string anim, float length)
    {
        if (b_WillDie)
        {
            return false;
        }
        CancelInvoke("Idle");
        curAnim = anim;
        Invoke("Idle", length);
        return true;
    }

    private void Leave(string anim)
    {
        CancelInvoke("Idle");
        curAnim = anim;
        b_WillDie = true;
        if (prefab_Soul != null)
        {
            Instantiate(prefab_Soul, transform.position, Quaternion.identity);
        }
    }
}
