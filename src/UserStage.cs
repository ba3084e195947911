/*
 * Draws a small preview of one user stage from its stage text. Init flattens the quoted,
 * comma-separated text into stagedata and shows the producer name. blockArrangement then clones
 * blockBase once per non-empty cell at an 11-unit pitch, picks each sprite from the cell character
 * and hides the template. Play hands this entry to StageSelectManager.OpenReadyWindow.
 */
using UnityEngine;

public class UserStage : MonoBehaviour
{
    public UILabel producerNameLabel;
    public UISprite blockBase;

    public string[] stagedata;
    public string data;
    public string userName;
    public int id;
    public UILabel rank_num;
    public GameObject rank;
    public StageSelectManager stageSelectManager;

    public enum DataOffset
    {
        numX,
        numY,
        TwoStarScore,
        ThreeStarScore,
        Blocks,
        Total,
    }

    private float blockOffsetX = 11;
    private float blockOffsetY = 11;

    public void Init()
    {
        // Removing newlines, plus signs and quotes joins the row pieces into one string. Splitting
        // on commas then gives numX, numY, the two scores and the cells, in DataOffset order.
        // Example: text for a 14 by 17 grid yields "14", "17", two scores, a 238-character block
        // string and an empty last piece from the trailing comma.
        string hoge = data.Replace("\n", string.Empty);

        hoge = hoge.Replace("+", string.Empty);
        hoge = hoge.Replace("\"", string.Empty);
        stagedata = hoge.Split(',');
        producerNameLabel.text = userName;
        blockArrangement();
    }

    //ブロックを並べていく処理
    public void blockArrangement()
    {
        int x = int.Parse(Get(DataOffset.numX));
        int y = (int.Parse(Get(DataOffset.numY)));
        for (int i = 0; i < y; i++)
        {
            for (int h = 0; h < x; h++)
            {
                // Cells are read row by row. '0' and unknown characters create nothing, so empty
                // cells leave gaps.
                char stagenum = (char)(Get(DataOffset.Blocks)[i * x + h]);
                if (stagenum > '0' && stagenum <= '9')
                {

                    var inga = BlocksInstantiate(i, h);

                    // '1' to '9' select "block_1" to "block_9"; 'u' always shows the life-1 bottom
                    // variant.
                    inga.spriteName = "block_" + (stagenum - 48);        //Refine


                }
                if (stagenum == 'u')
                {
                    var inga = BlocksInstantiate(i, h);

                    inga.spriteName = "block_1_3";


                }
                else if (stagenum == 'h')
                {
                    var inga = BlocksInstantiate(i, h);

                    inga.spriteName = "block_h";


                }
                else if (stagenum == 'w')
                {
                    var inga = BlocksInstantiate(i, h);

                    inga.spriteName = "warp";
                }
                else if (stagenum == 'b')
                {
                    var inga = BlocksInstantiate(i, h);

                    inga.spriteName = "bumper";
                }
                else if (stagenum == 'B')
                {
                    var inga = BlocksInstantiate(i, h);

                    inga.spriteName = "bom";
                }
                else if (stagenum == '→' || stagenum == '←' || stagenum == '↑' || stagenum == '↓')
                {
                    var inga = BlocksInstantiate(i, h);

                    inga.spriteName = "block_arrow_2";
                    // The arrow rotations are the same ones CreateBlock uses for direction codes 1
                    // to 4.
                    if (stagenum == '↑')
                    {
                        inga.transform.eulerAngles = Vector3.zero;
                    }
                    else if (stagenum == '↓')
                    {
                        inga.transform.eulerAngles = Vector3.forward * 180;
                    }
                    else if (stagenum == '←')
                    {
                        inga.transform.eulerAngles = Vector3.forward * 90;
                    }
                    else if (stagenum == '→')
                    {
                        inga.transform.eulerAngles = Vector3.back * 90;
                    }

                }
            }
        }
        blockBase.gameObject.SetActive(false);

    }

    //やっとこの押されていたステージへいける顔
    public void Play()
    {
        stageSelectManager.OpenReadyWindow(this);
    }


    /// <summary>
    /// Indexes by the enum's numeric value, so Init must have filled stagedata first; too few
    /// pieces throw IndexOutOfRangeException.
    /// </summary>
    public string Get(DataOffset offset)
    {
        return stagedata[(int)offset];
    }

    /// <summary>
    /// Each clone joins the template's parent and copies its scale. Cell [i, j] sits j * 11 to the
    /// right of the template and i * 11 below it; for example, [2, 3] is 33 right and 22 down.
    /// </summary>
    private UISprite BlocksInstantiate(int i, int j)
    {
        Vector3 pos;
        UISprite sprite = ((GameObject)Instantiate(blockBase.gameObject)).GetComponent<UISprite>();
        sprite.transform.parent = blockBase.transform.parent;
        //基本ステータス

        pos = sprite.transform.localPosition;

        pos.x = blockBase.transform.localPosition.x + (blockOffsetX * j);
        pos.y = blockBase.transform.localPosition.y - (blockOffsetY * i);

        sprite.transform.localPosition = pos;
        sprite.transform.localScale = blockBase.transform.localScale;
        return sprite;
    }
}
