/*
 * SetTip sets the text and activates the panel. While active, closeTip is appended to
 * UiMgr.self.PanelAction, and disabling removes that list's last entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipPanel : MonoBehaviour
{
    public Text tipText;

    void OnEnable()
    {
        UiMgr.self.PanelAction.Add(()=> { closeTip(); });
    }

    void OnDisable()
    {
        if (UiMgr.self.PanelAction.Count >= 1)
        {
            UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
        }
    }

    public void SetTip(string tipStr)
    {
        tipText.text = tipStr;
        this.gameObject.SetActive(true);
    }

    public void closeTip()
    {
        this.gameObject.SetActive(false);
    }
}
