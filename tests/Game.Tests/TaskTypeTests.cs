using Xunit;

public class TaskTypeTests
{
    // A draw counts towards the daily task of its own kind (TaskTrigger.handleLottery compares TaskData.tasktype
    // with this value).
    [Theory]
    [InlineData("friendShip", TaskType.FDLOTTERY)]
    [InlineData("stone", TaskType.STONELOTTERY)]
    [InlineData("free", TaskType.STONELOTTERY)]
    [InlineData("book", TaskType.SKILLLOTTERY)]
    [InlineData("egg12", TaskType.STONE12LOTTERY)]
    [InlineData("12FdEgg", TaskType.FD12LOTTERY)]
    [InlineData("festival", 0)]
    public void LotteryKindMapsToItsTaskType(string randType, int taskType)
    {
        Assert.Equal(taskType, TaskType.Convert(randType));
    }
}
