/// <summary>
/// Indexes of TALVENOPart3Controller.ChangeState named by the screen that asks for them: the VIP shop showing one pet goes to SHOW (6).
/// </summary>
public static class Part3State
{
    public const int LianSheng_Show_One = 6;
}
