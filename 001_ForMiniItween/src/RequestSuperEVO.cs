using System.Collections.Generic;

/// <summary>
/// SUPER_EVO: the player (taken from the one logged in), the pet number to evolve into and the pets
/// eaten for it.
/// </summary>
public class RequestSuperEVO
{
    public int ur_id;
    public int target;
    public int[] foods;

    public RequestSuperEVO()
    {
    }

    public RequestSuperEVO(int target, List<int> foods)
    {
        if (onApplicationLaunched.playerController != null)
        {
            ur_id = onApplicationLaunched.playerController.ur_id;
        }
        this.target = target;
        this.foods = foods.ToArray();
    }
}
