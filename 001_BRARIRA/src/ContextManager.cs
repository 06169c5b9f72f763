using System.Collections.Generic;

/// <summary>
/// The stack of open screens: the top one is active, the ones below are paused.
/// </summary>
public class ContextManager
{
	public static ContextManager Instance
	{
		get { return Singleton<ContextManager>.Instance; }
	}

	Stack<BaseContext> _contextStack = new Stack<BaseContext>();

	static BaseView GetView(BaseContext context)
	{
		return Singleton<UIManager>.Instance.GetSingleUI(context.ViewType).GetComponent<BaseView>();
	}

	/// <summary>
	/// The view of the context on top, or null when none is open.
	/// </summary>
	public BaseView TopView()
	{
		return _contextStack.Count == 0 ? null : GetView(_contextStack.Peek());
	}

	public void Push(BaseContext nextContext)
	{
		if (_contextStack.Count != 0)
		{
			BaseContext curContext = _contextStack.Peek();
			GetView(curContext).OnPause(curContext);
		}
		_contextStack.Push(nextContext);
		GetView(nextContext).OnEnter(nextContext);
	}

	public void Pop()
	{
		if (_contextStack.Count == 0)
		{
			return;
		}
		Exit(_contextStack.Pop());
		if (_contextStack.Count != 0)
		{
			BaseContext lastContext = _contextStack.Peek();
			GetView(lastContext).OnResume(lastContext);
		}
	}

	/// <summary>
	/// Exits every view, top first, without resuming the ones below.
	/// </summary>
	public void PopAll()
	{
		while (_contextStack.Count != 0)
		{
			Exit(_contextStack.Pop());
		}
	}

	static void Exit(BaseContext context)
	{
		// A view already gone (destroyed with its scene) is not built again just to be closed.
		if (Singleton<UIManager>.Instance.HasSingleUI(context.ViewType))
		{
			GetView(context).OnExit(context);
		}
	}
}
