/// <summary>
/// Base of GV. Instance is one shared object, made on first use, that lasts the whole run across
/// scene loads.
/// </summary>
public class Singleton<T> where T : class, new()
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new T();
			}
			return instance;
		}
	}
}
