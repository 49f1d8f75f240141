/// <summary>
/// REMOVE_GIFT: all gifts (talents) unlearned. data is [gift points given back, gems charged];
/// handleResponse hands it on as Result, which the gift controller reads.
/// </summary>
public class RemoveGift : Response
{
    public int[] data;
    public int[] Result;

    public RemoveGift()
    {
    }

    public override void handleResponse()
    {
        Result = data;
    }
}
