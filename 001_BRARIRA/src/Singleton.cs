/// <summary>
/// One shared instance of T; Create makes a new one (the boot calls it), Instance gives it.
/// </summary>
public class Singleton<T> where T : class, new()
{
	static T _instance;

	public static void Create()
	{
		_instance = new T();
	}

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				Create();
			}
			return _instance;
		}
	}
}
