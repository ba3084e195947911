// Stand-in for the maker's plugin library (Cross): a server answer (JsonOperation) read with
// LitJson, and the answer shape that holds a count (UtilityJsonObject).
using LitJson;

namespace Cross
{
	public class JsonOperation
	{
		readonly string text;

		public JsonOperation(string text)
		{
			this.text = text;
		}

		/// <summary>The answer read as T; null when it is not valid JSON for T.</summary>
		public T GetJson<T>()
		{
			if (string.IsNullOrEmpty(text))
			{
				return default(T);
			}
			try
			{
				return JsonMapper.ToObject<T>(text);
			}
			catch (JsonException)
			{
				return default(T);
			}
		}
	}

	public class UtilityJsonObject
	{
		public int count;
	}
}
