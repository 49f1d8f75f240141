using System.Collections.Generic;

/// <summary>
/// The rewards for reaching player levels (NEW_LEVEL_REWARD) and their claims
/// (RECEIVE_NEW_LEVEL_REWARD). isComing tells how many rewards can be taken now (level reached,
/// not taken); isReceived hands over each claim's reply. Both may be raised off the main thread.
/// One request at a time: status is REQUESTING until its reply (or resetStatus after a failure).
/// The list is asked for when the login is through and each time the menu's Part 1 is made.
/// </summary>
public class NewLevelRewardManager
{
    public const int READY = 0;
    public const int REQUESTING = 1;

    public delegate void NewRewardComing(int count);
    public delegate void NewRewardReceived(ReceiveNewLevelRewardResponse response);

    public event NewRewardComing isComing;
    public event NewRewardReceived isReceived;

    private static NewLevelRewardManager _instance;

    public List<NewLevelRewardData> levelRewardList = new List<NewLevelRewardData>();
    public int status = READY;

    public static NewLevelRewardManager getInstance()
    {
        if (_instance == null)
        {
            _instance = new NewLevelRewardManager();
        }
        return _instance;
    }

    public void resetStatus()
    {
        status = READY;
    }

    /// <summary>
    /// Rewards whose level the player reached and which were not taken.
    /// </summary>
    public int countReceivable()
    {
        int level = onApplicationLaunched.playerController != null ? onApplicationLaunched.playerController.ur_level : 0;
        int count = 0;
        foreach (NewLevelRewardData data in levelRewardList)
        {
            if (data != null && data.st == 0 && data.lv <= level)
            {
                count++;
            }
        }
        return count;
    }

    public void handleHttpResponse(NewLevelRewardResponse response)
    {
        status = READY;
        levelRewardList = new List<NewLevelRewardData>();
        if (response != null && response.data != null)
        {
            foreach (NewLevelRewardData data in response.data)
            {
                if (data != null)
                {
                    levelRewardList.Add(data);
                }
            }
            levelRewardList.Sort((a, b) => a.lv.CompareTo(b.lv));
        }
        if (isComing != null)
        {
            isComing(countReceivable());
        }
    }

    /// <summary>
    /// Asks for the level rewards once the player is logged in; ignored while another request waits.
    /// </summary>
    public void requestNewLevelReward()
    {
        if (status != READY || !onApplicationLaunched.hasLoggedIn)
        {
            return;
        }
        status = REQUESTING;
        Request request = RequestFactory.instanceHttpRequest(RequestType.NEW_LEVEL_REWARD, new CommonParam(onApplicationLaunched.playerController.ur_id));
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(request);
    }

    /// <summary>
    /// Claims the reward of one level; ignored while another request waits.
    /// </summary>
    public void ReceiveNewLevelReward(int lv)
    {
        if (status != READY)
        {
            return;
        }
        status = REQUESTING;
        Request request = RequestFactory.instanceHttpRequest(RequestType.RECEIVE_NEW_LEVEL_REWARD, new RequestWithOneInt(lv));
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(request);
    }

    /// <summary>
    /// A claim answered: on success its level is marked taken. The listeners hear it either way.
    /// </summary>
    public void handleReceiveHttpResponse(Request request, ReceiveNewLevelRewardResponse response)
    {
        status = READY;
        if (response.status != Response.ERROR)
        {
            RequestWithOneInt param = request != null ? request.Param as RequestWithOneInt : null;
            if (param != null)
            {
                foreach (NewLevelRewardData data in levelRewardList)
                {
                    if (data != null && data.lv == param.value)
                    {
                        data.st = 1;
                    }
                }
            }
        }
        if (isReceived != null)
        {
            isReceived(response);
        }
        if (isComing != null)
        {
            isComing(countReceivable());
        }
    }
}
