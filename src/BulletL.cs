using UnityEngine;

public class BulletL : MonoBehaviour
{
    public float bulletSpeed;
    private Rigidbody2D self;

    // Start is called before the first frame update
    void Start()
    {
        self = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Rewritten every frame so the bullet keeps a constant leftward speed while gravity still
        // acts on Y.
        self.velocity = new Vector2(-bulletSpeed, self.velocity.y);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("colliding with a wall");
        // Any other collision leaves the bullet alive and moving.
        if (collision.gameObject.tag == "Wall" || collision.gameObject.tag == "Door" || collision.gameObject.tag == "ground")
        {
            Debug.Log("colliding with a wall");
            Destroy(gameObject);
        }
    }
}
