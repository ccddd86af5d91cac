/*
 * Keeps a ball moving at a fixed speed and reacts to what it hits. A block adds a point, pulses in
 * scale and loses value by the saved fire power level. The bottom wall destroys the ball, and hits
 * on walls tagged wall are counted so that a stuck bounce can be broken.
 */
using UnityEngine;

public class ballScript : MonoBehaviour
{

    private GameManager gameManScr;
    private valueManager valueManScr;
    private bool alreadyDone;
    private int ballBug;
    float constantSpeed = 6.666666f;

    void Awake()
    {
        gameManScr = GameObject.Find("gameManager").GetComponent<GameManager>();
        valueManScr = GameObject.Find("gameManager").GetComponent<valueManager>();
    }




    void Update()
    {
        // Rescaling the velocity every frame keeps only its direction from physics, so bounces
        // change heading but not speed, and a zero velocity stays zero.
        GetComponent<Rigidbody>().velocity = constantSpeed*GetComponent<Rigidbody>().velocity.normalized;
        

    }

    void OnCollisionEnter(Collision col)
{
        if (col.gameObject.tag == "block")
        {
            gameManScr.point++;
            LeanTween.scale(col.gameObject, new Vector3(0.35f, 0.35f, 0.35f), 0.03f).setOnComplete(() =>
            {
                // The block's value drops only after the shrink finishes, by the fire power level
                // read from PlayerPrefs at that moment.
                col.gameObject.GetComponent<blockScript>().blockValue -= PlayerPrefs.GetInt("firePowerLevel");
                LeanTween.scale(col.gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.03f);
            });

        }
        if (col.gameObject.tag == "wallBottom")
        {
            Destroy(gameObject);
        }
        //Top wall'a carptiginda bug olmus kendi kendine zplamasini engellemek icin
        if (col.gameObject.tag == "wall")
        {
            // The first 18 wall hits only raise ballBug. From the 19th hit on, every wall hit
            // stops the ball and kicks it along its own negative y axis, because ballBug is never
            // reset.
            if (ballBug > 17)
            {
                GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
                GetComponent<Rigidbody>().AddRelativeForce(new Vector3(0, -1, 0), ForceMode.Impulse);
            }
            else
            {
                ballBug++;
            }
        }
        
    }

}
