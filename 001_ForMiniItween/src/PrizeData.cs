/// <summary>
/// The prizes a reward request granted (BLESSING_PRIZE, COMPOTE_PRIZE, RECRUIT_GET_GIFT).
/// </summary>
public class PrizeData
{
    public RewardData[] reward;

    /// <summary>
    /// Prepares the pets of the prizes for the pet controller (SuperEVOResponse.TransNetPet).
    /// </summary>
    public static void TransRewardPets(PrizeData prize)
    {
        if (prize != null)
        {
            TransRewardPets(prize.reward);
        }
    }

    public static void TransRewardPets(RewardData[] reward)
    {
        if (reward == null)
        {
            return;
        }
        foreach (RewardData item in reward)
        {
            if (item != null)
            {
                item.rw_pet = SuperEVOResponse.TransNetPet(item.rw_pet);
            }
        }
    }
}
