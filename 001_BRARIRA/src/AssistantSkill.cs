/*
 * Each time the object is enabled, it applies a one-shot effect and then deactivates itself. For a
 * pet, the amount grows linearly with the current pet's saved level. The only skill type passes
 * that amount to the player as an HP recovery value.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using Spine.Unity;
using Spine;

public class AssistantSkill : PlayerSkill
{
    public enum SelfType
    {
        Player,
        Enemy,
        Pet
    }
    public SelfType selfType;

    public enum SkillType
    {
        RecoverHpWithMultiple,

    }
    public SkillType skillType;

    public float baseNum;
    public float addNumWithLevel;
    private float totalNum;
       
    void OnEnable()
    {
        if(selfType == SelfType.Pet)
        {
            // Example: baseNum 10, addNumWithLevel 2 and pet level 3 give 16.
            totalNum = baseNum + addNumWithLevel * Data.self.savePetLevels[Data.self.savePetI];
        }
        SetSkill(skillType, totalNum);      
        gameObject.SetActive(false);
    }

    private void SetSkill(SkillType type, float Num)
    {
        switch (type)
        {
            case SkillType.RecoverHpWithMultiple:
                if(selfType == SelfType.Pet)
                {
                    Player.self.SetRecoverHp(totalNum);
                }                                
                break;
        }       
    }
}
