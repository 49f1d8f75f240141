/*
 * Holds skill data loaded once from four bundled assets, each holding one JSON object per line:
 * skill book descriptions, skills, passive-skill upgrade rows and skill info entries. The lazily
 * created single instance obtains EffectController first, so effect data is loaded before skills.
 * Lookups return null, or an empty name, for unknown ids. The passive-skill overload returns a
 * copy whose cooldown comes from the upgrade row for that level. getMaxSkillBookCount walks a
 * skill's upgrade chain through nextid to work out how many books still count.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class SkillController
{
    public EffectController effectController;

    public Dictionary<int, skill> skillConfig = new Dictionary<int, skill>();
    public Dictionary<int, SkillBookDes> skillbookDic = new Dictionary<int, SkillBookDes>();
    /// <summary>
    /// Kept in asset order, and duplicates are not filtered.
    /// </summary>
    public List<SkillInfo> List_SkillInfo = new List<SkillInfo>();
    //被动技能升级表，key:Id_level  value :upgrade_passive_skill 
    public Dictionary<string, upgrade_passive_skill> upgradeSkillConfig = new Dictionary<string, upgrade_passive_skill>();

    private SkillController() {
        effectController = EffectController.getInstance();
         
        loadFromFile();
    }

    private static SkillController skillController;
    public static SkillController getInstance()
    {
        if (skillController == null)
        {
            skillController = new SkillController();
        }

        return skillController;
    }

    /// <summary>
    /// Each line parses independently. A bad line, or a repeated key that makes Dictionary.Add
    /// throw, is logged and skipped, keeping the first entry.
    /// </summary>
    private void loadFromFile() {

        GeneralDebugger.ConsoleDebug("Load Skill Configure data here..");

        using (StreamReader count_mining_fileIterator = new StreamReader(new MemoryStream(InstanceOnce.St_Self.config_SkillBookDes_Bytes))) {
            string skill_book_des_TxtLineIterator;
            while ((skill_book_des_TxtLineIterator = count_mining_fileIterator.ReadLine()) != null) {
                try {
                    SkillBookDes skillBookDes = fastJSON.JSON.Instance.ToObject<SkillBookDes>(skill_book_des_TxtLineIterator);
                    skillbookDic.Add(skillBookDes.id, skillBookDes);
                } catch (System.Exception ex) {
                    UnityEngine.Debug.LogError(ex.ToString());
                }
            }
        }

        using (StreamReader count_mining_fileIterator = new StreamReader(new MemoryStream(InstanceOnce.St_Self.config_Skill_Bytes))) {
            string skillTxtLineIterator;
            while ((skillTxtLineIterator = count_mining_fileIterator.ReadLine()) != null) {
                try {
                    skill skill = fastJSON.JSON.Instance.ToObject<skill>(skillTxtLineIterator);
                    skillConfig.Add(skill.id, skill);
                } catch (System.Exception ex) {
                    UnityEngine.Debug.LogError(ex.ToString() + "\n" + skillTxtLineIterator);
                }
            }
        }

        using (StreamReader count_mining_fileIterator = new StreamReader(new MemoryStream(InstanceOnce.St_Self.config_PassiveUpgrade_Bytes))) {
            string passive_skill_TxtLineIterator;
            while ((passive_skill_TxtLineIterator = count_mining_fileIterator.ReadLine()) != null) {
                try {
                    upgrade_passive_skill up_skill = fastJSON.JSON.Instance.ToObject<upgrade_passive_skill>(passive_skill_TxtLineIterator);
                    upgradeSkillConfig.Add(getUpgradeSkillKey(up_skill.skillid, up_skill.skilllevel), up_skill);
                } catch (System.Exception ex) {
                    UnityEngine.Debug.LogError(ex.ToString());
                }
            }
        }
        // Cleared before reading so the list holds only this asset's entries.
        List_SkillInfo.Clear();
        using (StreamReader count_mining_fileIterator = new StreamReader(new MemoryStream(InstanceOnce.St_Self.config_SkillInfo_Bytes))) {
            string count_mining_txtLine;
            while ((count_mining_txtLine = count_mining_fileIterator.ReadLine()) != null) {
                try {
                    SkillInfo skillInfo = fastJSON.JSON.Instance.ToObject<SkillInfo>(count_mining_txtLine);
                    List_SkillInfo.Add(skillInfo);
                } catch (System.Exception ex) {
                    UnityEngine.Debug.LogError(ex.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Example: skill 1201 at level 3 gives "1201_3".
    /// </summary>
    private string getUpgradeSkillKey(int id, int level) {
        return id + "_" + level;
    }

    /// <summary>
    /// nextexp 0 marks the top of the upgrade chain, and a null skill also counts as maxed.
    /// </summary>
    public bool isSkillMaxLevel(skill sk) {
        bool isMax = true;
        if (sk != null) {
            if (sk.nextexp == 0) {
                return true;
            } else {
                return false;
            }
        }

        return isMax;
    }

    public string getSkillBookDes(int sbId)
    {
        SkillBookDes sBookDes = null;
        if (skillbookDic.TryGetValue(sbId,out sBookDes))
        {
            return sBookDes.remark;
        }
        // Null when the id has no description.
        return null;
    }

    public upgrade_passive_skill getUpradeSkillInfo(int id, int level) {
        upgrade_passive_skill pasInfo;
        if (upgradeSkillConfig.TryGetValue(getUpgradeSkillKey(id, level), out pasInfo)) {
            return pasInfo;
        } else {
            pasInfo = null;
        }

        return pasInfo;
    }
    /// <summary>
    /// 获取技能的名称
    /// </summary>
    public string getSkillName(int skillId) {
        string skillName = string.Empty;
        skill sk = getSkill(skillId);
        if (sk != null) {
            skillName = sk.name;
        }

        return skillName;
    }
    /// <summary>
    ///  获取某技能
    /// </summary>
    public skill getSkill(int skillId) {
        // Negative ids return null without a lookup.
        if (skillId < 0) {
            return null;
        }

        bool tags = skillConfig.ContainsKey(skillId);

        if (tags) {
            return skillConfig[skillId];
        }

        return null;
    }
    /// <summary>
    /// 获取被动技能
    /// </summary>
    public skill getSkill(PassiveSkillInfo pasSk) {
        if (pasSk == null || pasSk.id < 0) {
            return null;
        }

        skill sk = null;
        if (skillConfig.ContainsKey(pasSk.id)) {
            sk = skillConfig[pasSk.id];
            upgrade_passive_skill passive_skill = null;
            if (upgradeSkillConfig.TryGetValue(getUpgradeSkillKey(pasSk.id, pasSk.level), out passive_skill)) {
                // The config skill is cloned through a JSON round trip before its cooldown
                // changes, so the shared entry in skillConfig keeps its base cooldown. Without an
                // upgrade row, the shared object itself is returned.
                sk = fastJSON.JSON.Instance.ToObject<skill>(fastJSON.JSON.Instance.ToJSON(sk));
                sk.cooldown = passive_skill.skillround;
            }
        }

        return sk;
    }
    /// <summary>
    /// 获得合成技能书最大数量
    /// </summary>
    public int getMaxSkillBookCount(NegSkillInfo negSkill, int hasCount) {
        int maxCount = 0;
        int maxNeedPiont = 0;
        if (negSkill!=null)
        {
            skill sk = getSkill(negSkill.d);
            if (sk != null)
            {
                // Sums nextexp from the starting skill along nextid. It stops when the next skill
                // is missing or has nextid of 0 or less, and that last skill's own nextexp is not
                // added. Example: 300, then 500, then a final skill gives 800.
                while (true)
                {
                    maxNeedPiont += sk.nextexp;
                    sk = getSkill(sk.nextid);
                    if (sk != null)
                    {
                        if (sk.nextid <= 0)
                        {
                            break;
                        }
                        
                    }
                    else {
                        break;
                    }
                    
                }

                // Subtracts the exp already held, divides by 100 and rounds up, so 550 gives 6.
                // The result is then capped at hasCount. A missing skill or no remaining need
                // gives 0.
                int needPoint = maxNeedPiont - negSkill.e;

                if (needPoint > 0)
                {
                    maxCount = (int)Math.Ceiling(needPoint * 1f / 100);
                }
            }
        }
       
        maxCount = System.Math.Min(maxCount, hasCount);
        return maxCount;
    }
}
