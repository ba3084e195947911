/*
 * Runs a visible countdown and, when it reaches zero, calls a configured list of methods on other
 * objects. Enabling the object resets the digit to numberStart. Each frame, Update drains
 * backSprite's fill by the elapsed seconds, so one step lasts about one second. An empty fill is
 * refilled, the digit is lowered and the sprite is redrawn.
 */
using UnityEngine;
using System.Collections.Generic;     // リストを使ってみる　
public class CountDown : MonoBehaviour
{
    public UISprite backSprite;
    public UISprite numberSprite;
    public int numberStart;
    private int numberCurrent;

    public GameObject frontObject;

    public List<SendObject> sendObjects;

    [System.Serializable]
    public class SendObject
    {
        public GameObject sendObject;
        public string methodName;
        public string stringParam;
    }
    private bool countDownFlag = true;
    void Awake()
    {
    }

    void OnEnable()
    {
        Init();
    }
    
    public void Init()
    {
        if (gameObject.activeSelf == false)
            gameObject.SetActive(true);
        numberCurrent = numberStart;
        numberSprite.spriteName = "num_" + numberCurrent.ToString();
    }
    public void End()
    {
        if (gameObject.activeSelf == true)
            gameObject.SetActive(false);
    }
    
    // Update is called once per frame
    void Update()
    {
        if (frontObject != null)
        {
            // Draining pauses while frontObject is active. Once CountDownStop has run, nothing
            // shown sets countDownFlag back, so the count stays frozen.
            if (frontObject.activeSelf == false && countDownFlag == true)
            {
                backSprite.fillAmount -= Time.deltaTime;
            }
        }
        else
        {
            if(countDownFlag == true)
                backSprite.fillAmount -= Time.deltaTime;
        }

        if(backSprite.fillAmount <= 0)
        {
            backSprite.fillAmount = 1;
            numberCurrent--;
            numberSprite.spriteName = "num_" + numberCurrent.ToString();
            if(numberCurrent == 0)
            {
                for (int i = 0; i < sendObjects.Count; i++)
                {
                    if (sendObjects[i].sendObject != null)
                    {
                        // Example: numberStart 3 reaches 0 after about three seconds. Null targets
                        // are skipped, and DontRequireReceiver lets a target that has no method
                        // called methodName pass silently.
                        sendObjects[i].sendObject.SendMessage(sendObjects[i].methodName, sendObjects[i].stringParam, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }

    void CountDownStop()
    {
        countDownFlag = false;
    }
}
