/*
 * Scrolls a group of blocks down by blockSetSpeed units per second and holds it still while the
 * game is in its fail state. It destroys the group once all its child blocks are gone.
 */
using UnityEngine;

public class blockSetScript : MonoBehaviour
{
    private valueManager valueManScr;
    private GameManager gameManScr;

    void Awake()
    {
        valueManScr = GameObject.Find("gameManager").GetComponent<valueManager>();
        gameManScr = GameObject.Find("gameManager").GetComponent<GameManager>();
    }

    
    void Update()
    {
        if(gameManScr.failState == true)
        {
            // Subtracting a zero vector leaves the position unchanged.
            this.transform.position -= new Vector3(
                0,
                0,
                0
                );
        }
        else
        {
            this.transform.position -= new Vector3(
                0,
                Time.deltaTime * valueManScr.blockSetSpeed,
                0
                );
        }

        if (transform.childCount == 0)
        {
            Destroy(this.gameObject);
        }
    }
}
