/// <summary>
/// Task types (TaskData.tasktype) beyond TaskType's: clearing a floor of a dungeon (goal is the floor), which the task screen can jump to.
/// </summary>
public static class TaskTypeConst
{
    public const int PASS_SUBDUNGEONS_TASK = 13;
}
