/*
 * Counts 10 s of scaled frame time down and destroys its object on the frame the timer drops below
 * 0.
 */
using UnityEngine;

public class destroyTimer : MonoBehaviour
{
    float timer = 10f;

    
    void Start()
    {
        
    }

    
    void Update()
    {
        if(timer > 0)
        {
            timer -= Time.deltaTime;
            if(timer < 0)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
