using UnityEngine;

/// <summary>
/// A message to send to an object, set in the scene or by code.
/// </summary>
public class CallMethod : MonoBehaviour
{
	public GameObject target;
	public string methodName;

	public void Call()
	{
		if (target != null && !string.IsNullOrEmpty(methodName))
		{
			target.SendMessage(methodName, null, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void Send()
	{
		Call();
	}
}
