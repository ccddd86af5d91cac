/*
 * Drives one numbered block: each frame it shows and colors its value. Once the value reaches 0 or
 * below, it destroys itself, and if its lightning child is active it first pays one coin and flies
 * a star to starGoPos. Touching the fail line starts the game's fail sequence, with a pulsing fade
 * between the before call and the after call.
 */
using UnityEngine;

public class blockScript : MonoBehaviour
{
    private GameManager gameManScr;
    private valueManager valueManScr;
    public int blockValue;
    public TextMesh blockValueText;
    public GameObject lightningBlock;


    void Awake()
    {
        gameManScr = GameObject.Find("gameManager").GetComponent<GameManager>();
        valueManScr = GameObject.Find("gameManager").GetComponent<valueManager>();
    }

    void Start()
    {
        
    }

    void Update()
    {
        if(blockValue <= 0)
        {
            if (lightningBlock.active)
            {
                PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") + 1);
                GameObject star = Instantiate(gameManScr.starPrefab, transform.position, transform.rotation);
                LeanTween.move(star, gameManScr.starGoPos, 0.75f).setEase(LeanTweenType.easeInCubic).setOnComplete(() =>
                {
                    Destroy(star.gameObject);
                });
            }
            Destroy(gameObject);
            

        }
        else
        {
            if(this.gameObject.tag == "block")
            {
                SetBlockColor();
            }

        }


    }
    void SetBlockColor()
    {
        if (gameManScr.failState == false)
        {
            blockValueText.text = blockValue.ToString();
            if (blockValue < 120)
            {
                // Values 1 to 119 map to blockColors indices 0 to 118, so 5 maps to index 4.
                // Values of 120 or more share index 125. Values of 0 or less never reach this
                // line, because Update destroys the block first.
                GetComponent<SpriteRenderer>().color = gameManScr.blockColors[blockValue % 120 - 1];    
            }

            else
            {
                GetComponent<SpriteRenderer>().color = gameManScr.blockColors[125];
            }
            
        }
    }
    void OnCollisionEnter(Collision col)
    {
        if(col.gameObject.tag == "failLine")
        {
            gameManScr.FailStateFunctionBeforeAnim();

            LeanTween.alpha(gameObject, 0.2f, 0.2f).setLoopPingPong(5).setOnComplete(() =>
            {
                gameManScr.FailStateFunctionAfterAnim();
            });

            
            
        }
    }

}
