/*
 * Picks a random action and triggers it on the target PlayAnim_FX, considering only actions whose
 * key is enabled. Func simply forwards to RandomAction. RandomAction draws a number and either
 * fires the matching action or calls itself again to redraw. It keeps redrawing until it hits an
 * enabled action, so at least one key must be true for the recursion to end.
 */
using UnityEngine;

public class PlanButton : MonoBehaviour
{
    public PlayAnim_FX targetcPlayAnim_FX;

    public bool Attack_key = false;

    public bool Skill_key = false;

    public bool Free1_key = false;

    public bool Free2_key = false;

    /// <summary>
    /// This key is the only one enabled by default, so a fresh component always ends on Touch.
    /// </summary>
    public bool Touch_key = true;

    public bool Injure_key = false;

    void Func()
    {
        RandomAction();
    }

    void RandomAction()
    {
        // The integer overload of Random.Range excludes its upper bound, so the draw is 0 to 6
        // inclusive, with seven equally likely outcomes.
        switch (Random.Range(0, 7))
        {
            // Value 0 maps to no action and always redraws. As a result, each enabled action's
            // chance is even among the enabled ones; with two keys set, each fires half the time.
            case 0:
                RandomAction();
                break;
            case 1:
                if (Free1_key)
                {
                    targetcPlayAnim_FX.Free1();
                }
                else
                {
                    // A disabled action does not fall back to another case; it starts a fresh
                    // draw, which adds another call to the stack.
                    RandomAction();
                }
                break;
            case 2:
                if (Free2_key)
                {
                    targetcPlayAnim_FX.Free2();
                }
                else
                {
                    RandomAction();
                }
                break;
            case 3:
                if (Touch_key)
                {
                    targetcPlayAnim_FX.Touch();
                }
                else
                {
                    RandomAction();
                }
                break;
            case 4:
                if (Attack_key)
                {
                    targetcPlayAnim_FX.Attack(false);
                }
                else
                {
                    RandomAction();
                }
                break;
            case 5:
                if (Skill_key)
                {
                    targetcPlayAnim_FX.Skill();
                }
                else
                {
                    RandomAction();
                }
                break;
            case 6:
                if (Injure_key)
                {
                    targetcPlayAnim_FX.Injure();
                }
                else
                {
                    RandomAction();
                }
                break;
        }
    }
}
