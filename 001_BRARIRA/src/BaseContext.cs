/// <summary>
/// What is pushed on the ContextManager stack; it names the view to open.
/// </summary>
public class BaseContext
{
	public UIType ViewType { get; private set; }

	public BaseContext(UIType viewType)
	{
		ViewType = viewType;
	}
}
