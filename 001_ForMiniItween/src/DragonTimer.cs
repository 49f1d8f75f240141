/*
 * Runs a one-second System.Timers.Timer, raised on a thread-pool thread, that drives the game
 * countdowns. These cover stamina regeneration every ten minutes with a formatted Counting string,
 * the free lottery, the month card, daily main tasks, temporary experience boosts and a sale. Each
 * tick compares the signal time with the last day, hour and minute seen to raise the day, hour and
 * minute events, then always runs the per-second work. Callers set countdowns through the set
 * methods and read formatted times through the get methods. initialize must run before ticking
 * starts, and Distory stops it.
 */
using System;
using System.Timers;
using System.Collections.Generic;

/// <summary>
/// Pairs a main task id with its remaining seconds; DragonTimer decrements leftTiming in place once
/// per second, and it can go below zero.
/// </summary>
public class MainTaskTimeTick
{
    public int mainTaskId;
    public long leftTiming;

    public MainTaskTimeTick()
    {
    }
    public MainTaskTimeTick(int TaskId, long left)
    {
        mainTaskId = TaskId;
        leftTiming = left;
    }
}
public class DragonTimer
{
    public const int ONE_SECOND = 1000;
    public const int INTERVAL = 1000;
    public const int TENMINUTE_EVENT = 600;

    /// <summary>
    /// Minutes and seconds until the next stamina point, rebuilt each second from duration.
    /// </summary>
    public string Counting = string.Empty;

    int lastHour;
    int lastDay;
    int lastMinute;

    /// <summary>
    /// Seconds left until the next stamina point; when it reaches zero OnTenMinute resets it to
    /// 600.
    /// </summary>
    private int duration;
    /// <summary>
    /// Counts the hour changes seen since start, for the 13-hour refresh.
    /// </summary>
    private int durationHour;

    //临时经验药水
    private List<UpgradeInfo> upInfoList = new List<UpgradeInfo>();

    //每日主线任务
    List<MainTaskTimeTick> durationMainTask = new List<MainTaskTimeTick>();

    long durationFreeLottery; //单位：秒
    bool canTickForFreeLottery; //设置可用

    long durationOnSale; //单位：秒
    long durationMonthCard;
    bool canTickForMonthCard;

    private System.Timers.Timer aTimer = null;
    private static DragonTimer _timer = null;
    private DragonTimer()
    {

    }
    public static DragonTimer getInstance()
    {
        if (_timer == null)
        {
            _timer = new DragonTimer();
        }
        return _timer;
    }
    public object CritialSection = new object();

    public void initialize()
    {
        // Starting from the local clock keeps the first tick from raising day, hour or minute
        // events by itself.
        lastHour = DateTime.Now.Hour;
        lastDay = DateTime.Now.Day;
        lastMinute = DateTime.Now.Minute;

        aTimer = new System.Timers.Timer(ONE_SECOND);
        aTimer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
        aTimer.Enabled = true;

        getInitDuration();
    }

    public void Distory()
    {
        if (aTimer != null)
        {
            aTimer.Close();
        }
    }

    private void getInitDuration()
    {
        // Seconds since the last stamina change at login, floored at 0 and taken mod 600, give the
        // part of the current cycle already spent. Example: 1450 gives 250, so duration becomes
        // 350; 0 gives a full 600.
        long tempTime = onApplicationLaunched.playerController.ur_logintime - onApplicationLaunched.playerController.changePowerTime;
        tempTime = tempTime >= 0 ? tempTime : 0;
        tempTime %= TENMINUTE_EVENT;
        duration = System.Convert.ToInt32(TENMINUTE_EVENT - tempTime);
    }

    private void OnTimedEvent(object source, System.Timers.ElapsedEventArgs e)
    {

        // On a day change lastHour and lastMinute are left unchanged, so the hour and minute
        // events fire on the next tick instead.
        if (e.SignalTime.Day != lastDay)
        {
            lastDay = e.SignalTime.Day;
            OnDayEvent(source, e);
        }
        else
        {
            if (e.SignalTime.Hour != lastHour)
            {
                lastHour = e.SignalTime.Hour;
                OnHourEvent(source, e);
            }
            if (e.SignalTime.Minute != lastMinute)
            {
                lastMinute = e.SignalTime.Minute;
                OnMinuteEvent(source, e);
            }
        }

        //秒计时并不参与分计时，小时计时和日计时
        OnSecondEvent(source, e);
    }

    private void On13Hour(object source, System.Timers.ElapsedEventArgs e)
    {
        onApplicationLaunched.playerController.assistantCtrl.forceToUpdate();
    }
    private void OnTenMinute(object source, System.Timers.ElapsedEventArgs e)
    {
        duration = TENMINUTE_EVENT;
        //increase player's power
        onApplicationLaunched.playerController.ur_power++; //加一点体力
        int powerFull = onApplicationLaunched.playerController.levelController.getCurrentPower(onApplicationLaunched.playerController.ur_level);
        if (onApplicationLaunched.playerController.ur_power > powerFull)
        {
            onApplicationLaunched.playerController.ur_power = powerFull;
        }
        onApplicationLaunched.playerController.prefs.changePowerTime = DateHelper.LocalDateTimeToUnixTimeStamp(DateTime.Now);
    }

    private void OnFiveMinute(object source, System.Timers.ElapsedEventArgs e)
    {
        onApplicationLaunched.worldMsgController.tryToUpdateWorldMsg();
        onApplicationLaunched.mailController.getUnreadMailCount();
    }

    private void OnSecondEvent(object source, System.Timers.ElapsedEventArgs e)
    {
        //这部分譬如免费寻宝计时不参与总的计时器相对独立
        if (canTickForFreeLottery)
        {
            // The lottery fires one tick after reaching 0: set to 3, it goes 2, 1, 0, -1 and calls
            // freeLotteryIsReady on the fourth tick.
            durationFreeLottery--;
            if (durationFreeLottery < 0)
            {
                freeLotteryIsReady();
            }
        }

        if (canTickForMonthCard)
        {
            // The month card also ends when the count drops below zero, and resetOverload then
            // stops further ticks.
            durationMonthCard--;
            if (durationMonthCard < 0)
            {
                resetOverload();
            }
        }

        // Only the main-task, boost and sale countdowns are under CritialSection; the lottery,
        // month card and stamina countdowns are updated outside it.
        lock (CritialSection)
        {
            //主线任务时间
            if (durationMainTask.Count > 0)
            {
                bool isDone = false;
                foreach (MainTaskTimeTick i in durationMainTask)
                {
                    i.leftTiming--;
                    // A task triggers the request only on the tick it hits exactly 0, and its
                    // count keeps falling afterwards. Several tasks reaching 0 on the same tick
                    // send one request.
                    if (i.leftTiming == 0)
                    {
                        isDone = true;
                    }
                }
                if (isDone)
                {
                    onApplicationLaunched.mainTaskController.hasTaskTriggerOk = false;
                    onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.GETMAINTASK, new TaskPerDayParam(onApplicationLaunched.playerController.ur_id, onApplicationLaunched.mainTaskController.max_ID)));
                }
            }

            //draggonInfo列表时间递消除
            if (upInfoList.Count > 0)
            {
                // Boosts at or below zero are collected here and removed after the loop, since
                // removing inside the foreach would throw.
                List<UpgradeInfo> tempUpInfoList = new List<UpgradeInfo>();
                foreach (UpgradeInfo item in upInfoList)
                {
                    if (item != null && item.duration > 0)
                    {
                        item.duration--;
                    }
                    if (item != null && item.duration <= 0)
                    {
                        tempUpInfoList.Add(item);
                    }
                }
                if (tempUpInfoList.Count > 0)
                {
                    foreach (UpgradeInfo item in tempUpInfoList)
                    {
                        upInfoList.Remove(item);
                    }
                }
            }

            if (durationOnSale > 0)
            {
                durationOnSale--;
                // The sale stops counting only on the tick it reaches exactly 0.
                if (durationOnSale == 0)
                {
                    OnSale.getInstance().stopCounting();
                }
            }
        }

        duration--;
        // When the stamina countdown runs out, OnTenMinute restores it to 600, so Counting then
        // shows 10 minutes 0 seconds.
        if (duration <= 0)
        {
            OnTenMinute(source, e);
        }

        int min = duration / 60;
        int second = duration % 60;

        Counting = DateHelper.generateCounting(min, second);
    }

    /// <summary>
    /// 关于分的事件
    /// </summary>
    /// <param name="source"></param>
    /// <param name="e"></param>
    private void OnMinuteEvent(object source, System.Timers.ElapsedEventArgs e)
    {

    }

    private void OnHourEvent(object source, System.Timers.ElapsedEventArgs e)
    {
        durationHour++;
        // Runs On13Hour on the 13th, 26th and each later multiple of 13 hour changes since start,
        // not at a fixed time of day.
        if (durationHour % 13 == 0)
        {
            On13Hour(source, e);
        }
    }

    private void OnDayEvent(object source, System.Timers.ElapsedEventArgs e)
    {
        // On each date change, requests the special dungeons list again and saves the player data.
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.SPECIAL_DUNGONES, new CommonParam(onApplicationLaunched.playerController.ur_id)));
        onApplicationLaunched.playerController.saveToFile();
    }

    public int getFullPowerTiming()
    {
        PlayerController player = onApplicationLaunched.playerController;
        int seconde = 0;
        int powerFull = player.levelController.getCurrentPower(player.ur_level);
        if (player.ur_power < powerFull)
        {
            int powerSuply = powerFull - player.ur_power;
            // The current partial cycle counts as duration and each further point as a full 600
            // seconds. Example: full 50, power 47, duration 350 gives 600 * 2 + 350 = 1550.
            // Returns 0 when power is full or higher.
            seconde = TENMINUTE_EVENT * (powerSuply - 1) + duration;
        }

        return seconde;
    }

    //special dungones left timing
    public string getSpecDungonesLeftTiming(int specDunId)
    {
        string countTime = string.Empty;

        List<DungeonsUI> specDungoneList = onApplicationLaunched.dungeonsController.getSpecDungoneList();
        long curTime = AdjustLocalTime.getServerUnixTimeNow();
        // There is no break, so when several dungeons share the city id the last one wins; with no
        // match the result is an empty string.
        foreach (DungeonsUI dungones in specDungoneList)
        {
            if (dungones.dungeons.cityid == specDunId)
            {
                countTime = DateHelper.generateCounting(curTime, dungones.time_to);
            }
        }
        return countTime;
    }


    private void freeLotteryIsReady()
    {
        durationFreeLottery = 0;
        // Stopping the countdown keeps OnSecondEvent from calling this again.
        canTickForFreeLottery = false;
        onApplicationLaunched.playerController.lotteryForFree.s = 0;
    }
    public void setFreeLotteryLeftTiming(long leftTiming)
    {
        //the unit of leftTiming is second
        durationFreeLottery = leftTiming;
        canTickForFreeLottery = true;
    }
    public string getFreeLotteryLeftTiming()
    {
        long leftSecond = durationFreeLottery;
        // A countdown that has passed zero is shown as zero.
        if (leftSecond < 0)
        {
            leftSecond = 0;
        }
        TimeSpan ts = TimeSpan.FromSeconds(leftSecond);

        //whether format for hour
        bool isFormatHour = false;
        return DateHelper.generateLeftTiming(ts, isFormatHour);
    }

    private void resetOverload()
    {
        // Ticking stops first so the load is reduced only once; ur_load is floored at 0 after the
        // month card's added load is subtracted.
        canTickForMonthCard = false;
        if (onApplicationLaunched.playerController.monthCard != null)
        {
            onApplicationLaunched.playerController.ur_load -= onApplicationLaunched.playerController.monthCard.addedOverlaod;
            if (onApplicationLaunched.playerController.ur_load < 0)
            {
                onApplicationLaunched.playerController.ur_load = 0;
            }
        }
    }

    public void setMonthCardLeftTiming(long leftTiming)
    {
        durationMonthCard = leftTiming;
        canTickForMonthCard = true;
    }

    public void setMainTaskLeftTiming(List<MainTaskTimeTick> timeTick)
    {
        lock (CritialSection)
        {
            // A null or empty list leaves the current tasks untouched. Otherwise they are replaced
            // by the non-null entries, which are the caller's own objects, so the caller sees the
            // tick's decrements.
            if (timeTick != null && timeTick.Count > 0)
            {
                durationMainTask.Clear();
                foreach (MainTaskTimeTick i in timeTick)
                {
                    if (i != null)
                    {
                        durationMainTask.Add(i);
                    }
                }
            }
        }

    }

    public string getMainTaskLeftTiming(int taskId)
    {
        string defaultTiming = "00:00";
        lock (CritialSection)
        {
            foreach (MainTaskTimeTick i in durationMainTask)
            {
                if (i.mainTaskId == taskId)
                {
                    // Tasks whose count has fallen below zero are shown as 00:00.
                    long left = i.leftTiming;
                    if (left < 0)
                    {
                        left = 0;
                    }
                    TimeSpan ts = TimeSpan.FromSeconds(left); //间隔转化为时间类型的数据
                    defaultTiming = DateHelper.generateLeftTiming(ts, false); //时间类型转化为格式化后的字符串 
                    break;
                }
            }
        }
        return defaultTiming;
    }


    public void setUpgradeInfo(UpgradeInfo info)
    {
        if (info != null && info.duration > 0)
        {
            lock (CritialSection)
            {
                upInfoList.Add(info);
            }
        }
    }
    public List<UpgradeInfo> getUpgradeInfo()
    {
        lock (CritialSection)
        {
            // Returns the list itself, which the tick keeps decrementing and removing from after
            // the lock is released.
            return upInfoList;
        }
    }

    public void setOnSaleLeftTiming(long left)
    {
        // Zero or negative values are ignored, so a running sale cannot be cleared through this.
        if (left > 0)
        {
            lock (CritialSection)
            {
                durationOnSale = left;
            }
        }
    }
    public string getOnSaleLeftTiming()
    {
        string defaultTiming = "00:00";
        lock (CritialSection)
        {
            TimeSpan ts = TimeSpan.FromSeconds(durationOnSale);//间隔转化为时间类型的数据
            defaultTiming = DateHelper.generateLeftTiming(ts, true);//时间类型转化为格式化后的字符串 
        }
        return defaultTiming;
    }
}
