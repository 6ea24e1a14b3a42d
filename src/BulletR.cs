using UnityEngine;

public class BulletR : MonoBehaviour
{
    public float bulletSpeed;
    private Rigidbody2D self;

    // Start is called before the first frame update
    void Start()
    {
        // Overrides any inspector value, so every right bullet travels at 10 units per second.
        bulletSpeed = 10;

        self = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Speed is reapplied each frame, keeping horizontal motion constant after collisions.
        self.velocity = new Vector2(bulletSpeed, self.velocity.y);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("colliding with a wall");
        if (collision.gameObject.tag == "Wall" || collision.gameObject.tag == "Door" || collision.gameObject.tag == "ground")
        {
            Debug.Log("colliding with a wall");
            Destroy(gameObject);
        }
    }
}
