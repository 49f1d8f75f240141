/// <summary>
/// TAOBAO: a Taobao redemption code.
/// </summary>
public class TaobaoParam
{
    public int ur_id;
    public string content;

    public TaobaoParam()
    {
    }

    public TaobaoParam(int ur_id, string content)
    {
        this.ur_id = ur_id;
        this.content = content;
    }
}
