/*
 * Shows one item's current count in a Text label. The label refreshes on enable, on init, and on
 * each count-change event for that item; the listener is added on enable and removed on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemListener : MonoBehaviour {
    public Text m_labelNumber;
    public ItemID m_itmeID;

    public void OnEnable() {
        LGameEventDispatcher.addListener("LItemCountChangeEvent", OnItemCountChangeEvent);
        Refresh();
    }

    public void init(ItemID id, Text label) {
        m_itmeID = id;
        m_labelNumber = label;
        Refresh();
    }

    public void OnDisable() {
        LGameEventDispatcher.removeListener("LItemCountChangeEvent", OnItemCountChangeEvent);
    }


    public void OnItemCountChangeEvent(object sender, LGameEvent evt) {
        LItemCountChangeEvent itemEvent = (LItemCountChangeEvent)evt;
        // Events for other items are ignored, so only this item's changes touch the label.
        if (itemEvent.itemId == (int)m_itmeID) {
            Refresh();
        }
    }

    private void Refresh() {
        // With no label assigned, the refresh does nothing.
        if (m_labelNumber != null)
            m_labelNumber.text = LItemManager.Instance.GetItem((int)m_itmeID).Count.ToString();
    }
}
