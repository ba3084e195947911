/*
 * Keeps the first instance in the static field instance and destroys this component on any later
 * instance.
 */
using UnityEngine;

public class SaveData2 : MonoBehaviour
{
    private static bool initFlag = true;
    public ORMAccessOld oRMAccess;
    public static SaveData2 instance;


    void Awake()
    {
        AwakeInstance();
    }

    void Start()
    {
 
    }

    void Update()
    {


    }

	void OnApplicationPause(bool pause)
	{
	}

    void AwakeInstance()
    {
        if (instance == null)
        {
            instance = this;


        }
        else
        {

            Destroy(this);
        }
    }

    void OnApplicationQuit()
    {
    }
}
