using UnityEngine;

/// <summary>
/// A screen opened by pushing its context. Enter shows it on top, exit hides it.
/// </summary>
public class BaseView : MonoBehaviour
{
	bool _paused;
	int _topFrame = -1;
	UIType _viewType;

	/// <summary>
	/// True while another view is pushed over this one, and for the rest of the frame in which this
	/// one came on top, so one key press is not handled by two views.
	/// </summary>
	protected bool _isPause
	{
		get { return _paused || _topFrame == Time.frameCount; }
	}

	public virtual void OnEnter(BaseContext context)
	{
		_viewType = context.ViewType;
		_paused = false;
		_topFrame = Time.frameCount;
		gameObject.SetActive(true);
		transform.SetAsLastSibling();
	}

	/// <summary>
	/// A popup is destroyed at the end of its close animation (the next push builds it anew); any
	/// other view hides at once.
	/// </summary>
	public virtual void OnExit(BaseContext context)
	{
		_paused = true;
		if (GetComponent<Popup>() == null)
		{
			gameObject.SetActive(false);
		}
	}

	public virtual void OnPause(BaseContext context)
	{
		_paused = true;
	}

	public virtual void OnResume(BaseContext context)
	{
		_paused = false;
		_topFrame = Time.frameCount;
	}

	/// <summary>
	/// Destroys this view and forgets it, so the next push builds a new one.
	/// </summary>
	public void DestroySelf()
	{
		Singleton<UIManager>.Instance.DestroySingleUI(_viewType);
	}
}
