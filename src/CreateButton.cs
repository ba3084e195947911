/*
 * Opens the stage editor: a click on the object this sits on asks SceneManager2 to load the
 * "CreateStage" scene.
 */
using UnityEngine;

public class CreateButton : MonoBehaviour
{
    public UISprite sprite;
    public UILabel label;

    private string[] debugDeviceId = {
		"123456789",	// Unity Editor "無効なID"
        "000000000000001",		
		"000000000000002"
	};

    // Use this for initialization
    void Start()
    {
    }

    void OnClick()
    {
        SceneManager2.instance.Load("CreateStage");
    }
}
