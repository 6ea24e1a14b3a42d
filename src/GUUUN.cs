using UnityEngine;

public class GUUUN : MonoBehaviour
{
    // The new bullet's position
    private Vector3 bulletPosition;

    public GameObject bulletR;
    public GameObject bulletL;
    public Transform player;
    public GameObject bulletRParent;
    public GameObject bulletLParent;
    
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
        // keyCode for 'e' = 101, keyCode for 'q' = 113
        if (Input.GetKeyDown(KeyCode.E))
        {
            // gets the bulletRParent game object (which is located under the Player with some position offset)
            bulletPosition = bulletRParent.transform.position;
            
            // Bullets are not parented, so they keep moving independently of the player after
            // spawning.
            Instantiate(bulletR, bulletPosition, Quaternion.identity);
        }

        if(Input.GetKeyDown(KeyCode.Q))
        {
            // Same functionality as above, but shoots to the left with a left bullet that destroys on wall

            bulletPosition = bulletLParent.transform.position;
            // Identity rotation keeps the bullet upright; direction comes only from the BulletL
            // script.
            Instantiate(bulletL, bulletPosition, Quaternion.identity);
        }
    }
}
