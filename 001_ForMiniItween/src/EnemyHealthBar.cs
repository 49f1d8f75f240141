// Health bar of an enemy in the battle: as wide as the enemy model, with its element icon at the left end.
using UnityEngine;

public class EnemyHealthBar : HealthBar
{
    public GameObject go_Attribute;
    public float f_Width = 1f;

    public void SetWidth(float width)
    {
        f_Width = width;
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(width, scale.y, scale.z);
    }

    public void SetAttribute(GameObject attribute)
    {
        go_Attribute = attribute;
    }

    /// <summary>
    /// Keeps the element icon at the left end of the bar and unstretched by the bar's width.
    /// </summary>
    public void UpdateTwo()
    {
        if (go_Attribute != null)
        {
            go_Attribute.transform.localPosition = new Vector3(-0.5f, 0f, 0f);
            go_Attribute.transform.localScale = new Vector3(f_Width != 0f ? 1f / f_Width : 1f, 1f, 1f);
        }
    }

    /// <summary>The enemy died: its element icon goes with the bar.</summary>
    public void DisappearItems()
    {
        if (go_Attribute != null)
        {
            go_Attribute.SetActive(false);
        }
    }
}
