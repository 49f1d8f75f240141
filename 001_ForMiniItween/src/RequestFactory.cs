/// <summary>
/// Builds requests and gives each its act code. The act is the RequestType's own value, except:
/// - requests the daily and main task triggers count carry the task act codes they switch on
///   (TaskTrigger/MainTaskTrigger compare request.Act, and the server's task lists use the same
///   codes): WIN_BATTLE → WINBATTLEREQUEST, QUICK_WIN → PETSMASH, PET_UPGRADE → PETLVLUPREQUEST,
///   PET_EVOLUTION → PETEVOLUTIONREQUEST, BUY_ITEM → BUY_COIN, GAMBLING/GAMBLING12_FRIEND →
///   FDLOTTERY for friend-point draws and STONELOTTERY for the others, HANDLE_APPLY →
///   APPLYFRIENDREQUEST, LOGIN → LOGINREQUEST; GET_SYSTEM_NOTICE carries GET_ALL_SYSTEM_NOTICE;
/// - RANK_UPLOAD (118) and PVP_BASE_INFO (126) get 1000 + their value, because TALVENONetController
///   keeps the acts 118, 126 and 129 for the reward-list and mission-reward replies.
/// The server echoes the act in its reply, except that it answers LOGIN with act LOGIN,
/// GET_REWARD_LIST with 118, GETTASKREWARD with 126, GETMAINTASKREWARD with 129, and an unknown
/// device or account (CHECK_MACADDRESS / CHECK_REGISTER) with GUEST_LOGIN / REGISTER.
/// </summary>
public class RequestFactory
{
    public const int RESERVED_ACT_OFFSET = 1000;

    public static Request instanceHttpRequest(RequestType type, object param)
    {
        int uid = -1;
        if (onApplicationLaunched.playerController != null)
        {
            uid = onApplicationLaunched.playerController.ur_id;
        }
        return new Request(type, actOf(type, param), uid, param);
    }

    public static int actOf(RequestType type, object param)
    {
        switch (type)
        {
            case RequestType.WIN_BATTLE:
                return (int)RequestType.WINBATTLEREQUEST;
            case RequestType.QUICK_WIN:
                return (int)RequestType.PETSMASH;
            case RequestType.PET_UPGRADE:
                return (int)RequestType.PETLVLUPREQUEST;
            case RequestType.PET_EVOLUTION:
                return (int)RequestType.PETEVOLUTIONREQUEST;
            case RequestType.BUY_ITEM:
                return (int)RequestType.BUY_COIN;
            case RequestType.GAMBLING:
            case RequestType.GAMBLING12_FRIEND:
                {
                    GamblingParam gambling = param as GamblingParam;
                    if (gambling != null && (gambling.randType == "friendShip" || gambling.randType == "12FdEgg"))
                    {
                        return (int)RequestType.FDLOTTERY;
                    }
                    return (int)RequestType.STONELOTTERY;
                }
            case RequestType.HANDLE_APPLY:
                return (int)RequestType.APPLYFRIENDREQUEST;
            case RequestType.LOGIN:
                return (int)RequestType.LOGINREQUEST;
            case RequestType.GET_SYSTEM_NOTICE:
                return (int)RequestType.GET_ALL_SYSTEM_NOTICE;
            case RequestType.RANK_UPLOAD:
            case RequestType.PVP_BASE_INFO:
                return RESERVED_ACT_OFFSET + (int)type;
            default:
                return (int)type;
        }
    }
}
