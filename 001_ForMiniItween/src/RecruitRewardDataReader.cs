/*
 * Loads recruit reward tables from two text assets once per run and serves them as static
 * dictionaries keyed by level. Each asset holds one JSON object per line, which JsonFx parses into
 * RecruitRewardData. Read returns either the invite table or the regular table after resetting
 * every entry's levleState to 5. Callers therefore share and mutate the same dictionary instances.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using JsonFx.Json;

public class RecruitRewardDataReader {

    private static Dictionary<int, RecruitRewardData> mInviteReward = new Dictionary<int, RecruitRewardData>();
    private static Dictionary<int, RecruitRewardData> mReward = new Dictionary<int, RecruitRewardData>();

    /// <summary>
    /// The flag is set before the asset check, so a run where an asset was missing is never retried
    /// and the tables stay empty.
    /// </summary>
    private static bool isRead = false;

    public static Dictionary<int, RecruitRewardData> Read(bool invite) {

        ReadConfig();

        // State is reset on every call, which clears per-player values that an earlier caller
        // wrote into these shared entries.
        foreach (KeyValuePair<int, RecruitRewardData> key in invite ? mInviteReward : mReward) {
            if (key.Value != null) {
                key.Value.levleState = 5;
            }
        }

        return invite ? mInviteReward : mReward;
    }

    private static void ReadConfig() {

        if (isRead)
            return;

        isRead = true;

        if (InstanceOnce.St_Self.text_RecruitInviteReward == null || InstanceOnce.St_Self.text_RecruitReward == null) {
            Debug.LogWarning( "Loss Recruit Reward Data!");
            return;
        }

        // read recruit invite reward from document

        GeneralDebugger.ConsoleDebug("load RecruitInviteReward data from document! ");

        using (StreamReader sr = new StreamReader((Stream)new MemoryStream(InstanceOnce.St_Self.text_RecruitInviteReward.bytes))) {
            string s = null;

            // Each line is deserialized on its own; a line that fails to parse is logged and
            // skipped without stopping the load.
            while ((s = sr.ReadLine()) != null) {
                try {
                    RecruitRewardData data = JsonReader.Deserialize<RecruitRewardData>(s);

                    // The first record for a level wins; later duplicates are ignored.
                    if (data != null && !mInviteReward.ContainsKey(data.level)) {
                        data.levleState = 5;
                        mInviteReward.Add(data.level, data);
                    }
                }
                catch (System.Exception) {
                    Debug.LogError( s);
                }
            }
        }

        // read recruit reward from document

        GeneralDebugger.ConsoleDebug("load RecruitReward data from document! ");

        using (StreamReader sr = new StreamReader((Stream)new MemoryStream(InstanceOnce.St_Self.text_RecruitReward.bytes))) {
            string s = null;

            while ((s = sr.ReadLine()) != null) {
                try {
                    RecruitRewardData data = JsonReader.Deserialize<RecruitRewardData>(s);

                    if (data != null && !mReward.ContainsKey(data.level)) {
                        data.levleState = 5;
                        mReward.Add(data.level, data);
                    }
                }
                catch (System.Exception) {
                    Debug.LogError( s);
                }
            }
        }

        //GC
        Resources.UnloadAsset(InstanceOnce.St_Self.text_RecruitInviteReward);
        // Both source assets are unloaded once parsed, and later reads come from the dictionaries.
        Resources.UnloadAsset(InstanceOnce.St_Self.text_RecruitReward);
    }
}
