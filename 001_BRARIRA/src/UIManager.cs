using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one instance of each view, built from its prefab under the UI canvas (the object that
/// carries UIDataMgr).
/// </summary>
public class UIManager
{
	public static UIManager Instance
	{
		get { return Singleton<UIManager>.Instance; }
	}

	Dictionary<UIType, GameObject> _uiDict = new Dictionary<UIType, GameObject>();

	public GameObject GetSingleUI(UIType uiType)
	{
		GameObject ui;
		if (_uiDict.TryGetValue(uiType, out ui) && ui != null)
		{
			return ui;
		}
		ui = Object.Instantiate(Resources.Load<GameObject>(uiType.Path));
		ui.transform.SetParent(UIDataMgr.Instance.transform, false);
		ui.name = uiType.Name;
		_uiDict[uiType] = ui;
		return ui;
	}

	public bool HasSingleUI(UIType uiType)
	{
		GameObject ui;
		return _uiDict.TryGetValue(uiType, out ui) && ui != null;
	}

	public void DestroySingleUI(UIType uiType)
	{
		GameObject ui;
		if (uiType != null && _uiDict.TryGetValue(uiType, out ui))
		{
			_uiDict.Remove(uiType);
			if (ui != null)
			{
				Object.Destroy(ui);
			}
		}
	}
}
