/*
 * Wraps a TextMesh and its MeshRenderer. Awake fills any unassigned reference from the same object
 * and tints the renderer's material with color. text maps null to an empty string, and textColor
 * reads and writes the material colour directly.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh),typeof(MeshRenderer))]
public class MDSQYLabel : MonoBehaviour
{
    public TextMesh tm_Text;

    public MeshRenderer mr_Text;

    public Color color = Color.white;

    [SerializeField]
    private float _characterSize = 0.3f;
    public float characterSize
    {
        get
        {
            return _characterSize;
        }
        set
        {
            _characterSize = value;
            // Stores an inverse relation: fontSize 30 with size 0.3 gives 6.3 / 9 = 0.7, so a
            // larger value makes the mesh text smaller. tm_Text must already be assigned when this
            // setter runs.
            tm_Text.characterSize = 6.3f/ (tm_Text.fontSize * _characterSize);
        }
    }

    public string text
    {
        get
        {
            return tm_Text.text;
        }
        set
        {
            if (value != null)
            {
                tm_Text.text = value;
            }
            else
            {
                tm_Text.text = string.Empty;
            }
        }
    }

    public Color textColor
    {
        get
        {
            return mr_Text.material.color;
        }
        set { mr_Text.material.color = value; }
    }
	// Use this for initialization
    void Awake()
    {
        if (tm_Text == null)
        {
            tm_Text = GetComponent<TextMesh>();
        }

        if (mr_Text == null)
        {
            mr_Text = GetComponent<MeshRenderer>();
        }


        mr_Text.material.color = color;
    }


   
}
