/// <summary>
/// TAOBAO: a Taobao code redeemed.
/// </summary>
public class TaobaoResponse : Response
{
    public TaobaoData data;

    public TaobaoResponse()
    {
    }

    public override void handleResponse()
    {
        if (data != null)
        {
            SuperEVOResponse.TransNetPets(data.pet);
        }
    }
}
