/// <summary>
/// Builds the reward-window entries of a prize, as the task reward screens build them: coins
/// (type 1) and gems (type 3) with their amount, a pet (pet load, type 2) with its level, a skill
/// book (book load, type 6).
/// </summary>
public static class RewardDataTransform
{
    public static TALVENORewardType WithCoin(int value)
    {
        return new TALVENORewardType(1, value);
    }

    public static TALVENORewardType WithStone(int value)
    {
        return new TALVENORewardType(3, value);
    }

    public static TALVENORewardType WithGambling(Gambling pet)
    {
        return new TALVENORewardType(TALVENOMsRewardView.LOAD_TYPE_PET, 2, pet.pet_num, pet.pet_level);
    }

    public static TALVENORewardType WithGamblingBook(Gambling book)
    {
        return new TALVENORewardType(TALVENOMsRewardView.LOAD_TYPE_BOOK, 6, book.pet_num, 0);
    }
}
