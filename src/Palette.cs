/*
 * A brush button for the stage editor. A click copies its mode, life and direction into the static
 * fields that CreateBlock.OnClick paints with. Each frame, its check mark shows whether it is the
 * selected brush.
 */
using UnityEngine;

public class Palette : MonoBehaviour
{
    public UISprite check;
    public CreateBlock.Mode mode;
    public int life;
    public int direction;

    public static CreateBlock.Mode SelectMode;
    public static int SelectLife;

    public static int SelectDirection;
       // Use this for initialization
    void Start()
    {
        // Every palette's Start resets the brush to Normal, life 1, direction 1.
        SelectMode = CreateBlock.Mode.Normal;
        SelectLife = 1;
        SelectDirection = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // Uses the same matching rule as CreateBlock.OnClick: Normal needs equal life, Direction
        // needs equal direction, and other modes need only the mode.
        if (SelectMode == mode)
        {
            if((mode == CreateBlock.Mode.Normal && life == SelectLife) ||
                (mode == CreateBlock.Mode.Direction && direction == SelectDirection) || 
                (mode != CreateBlock.Mode.Normal && mode != CreateBlock.Mode.Direction))
            {
                check.gameObject.SetActive(true);
            }
            else
            {
                check.gameObject.SetActive(false);
            }
        }
        else
        {
            check.gameObject.SetActive(false);
        }
    }

    void OnClick()
    {
        SelectLife = life;
        SelectDirection = direction;
        SelectMode = mode;
    }
}
