using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One dialogue line: its text, whether the game pauses while it shows (on by default), and the
/// roles with their expressions and sides.
/// </summary>
[System.Serializable]
public class TalkContext
{
    /// <summary> 
    /// 对话内容
    /// </summary> 
    public string _dialogue;

    /// <summary>
    /// 是否要暂停
    /// </summary>
    public bool _isPauseGame = true;


    /// <summary>
    /// 头像方向
    /// </summary>
    public enum HEAD_DIRECTION{
        LEFT = 0,
        RIGHT = 1,
    }
    /// <summary>
    /// 一次对话中的角色
    /// </summary>
    [System.Serializable]
    public class DialogueRole{
        /// <summary> 
        /// 表情ID
        /// </summary> 
        public int _headId;
        /// <summary>
        /// 表情动作
        /// </summary>
        public int _actionId;

        /// <summary> 
        /// 头像方向
        /// </summary>
        public HEAD_DIRECTION _headDirction;
    }

    public List<DialogueRole> _dialogueRoles;
}
