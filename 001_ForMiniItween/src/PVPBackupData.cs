/// <summary>
/// What the menu needs after a PVP fight, kept across the scene change (in PVPSaveInformation):
/// the kind of fight, its battle id, the opponent and what a win and a loss change.
/// </summary>
public class PVPBackupData
{
    public EPVPBattleType type;
    public int battleID;
    public FriendList info;
    public CalcScore win;
    public CalcScore lose;

    /// <summary>
    /// Saves the fight about to start (PVPDataManager.readyInfo) as the backup.
    /// </summary>
    public static void Backup(EPVPBattleType type)
    {
        PVPReadyData ready = PVPDataManager.Instance.readyInfo;
        PVPBackupData backup = new PVPBackupData();
        backup.type = type;
        if (ready != null)
        {
            backup.battleID = ready.GUID;
            backup.win = ready.winInfo;
            backup.lose = ready.loseInfo;
            FriendList info = new FriendList();
            info.ur_id = ready.otherID;
            info.ur_id3 = ready.otherId3;
            info.ur_name = ready.otherName;
            info.ur_icon = ready.otherIcon;
            info.ur_sex = ready.otherGender;
            info.ur_level = ready.otherLevel;
            info.ur_vip = ready.otherVip;
            info.pets = ready.petList == null ? null : ready.petList.ToArray();
            backup.info = info;
        }
        PVPSaveInformation.Instance.backup = backup;
        PVPSaveInformation.SaveData();
    }
}
