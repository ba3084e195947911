// Stand-in for the maker's plugin library (Cross): the base class for scripts that have one live
// instance in the scene, reached through the static Instance.
namespace Cross
{
	public class Singleton<T> : UnityEngine.MonoBehaviour where T : UnityEngine.MonoBehaviour
	{
		static T instance;

		/// <summary>The live instance: the one that woke first while it is alive, else the first
		/// active one in the scene; null when there is none.</summary>
		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = UnityEngine.Object.FindObjectOfType<T>();
				}
				return instance;
			}
		}

		protected virtual void Awake()
		{
			if (instance == null)
			{
				instance = this as T;
			}
		}
	}
}
