/*
 * Shows the pet upgrade screen with only the model for PetDataMgr.curTempPetId active, and swaps
 * back to pet selection on close or Escape; the view is destroyed on exit.
 */
using UnityEngine;

public class PetUpgradeContext : BaseContext
{
    public PetUpgradeContext() : base(UIType.PetUpgrade)
    {
    }
}

public class PetUpgradeView : BaseView
{
    public GameObject[] _pets;

    public void Close()
    {
        Singleton<ContextManager>.Instance.Pop();
        Singleton<ContextManager>.Instance.Push(new PetSelectContext());
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        for (int i = 0; i < _pets.Length; i++)
        {
            _pets[i].SetActive(false);
        }
        // curTempPetId has to be a valid index into _pets.
        _pets[PetDataMgr.instance.curTempPetId].SetActive(true);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
		DestroySelf();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !this._isPause)
        {
            Close();
        }
    }
}
