/*
 * Patrols a boss left and right at a fixed speed, reversing and flipping its sprite when its
 * trigger touches a wall, an enemy or the first door. Each bullet entering the trigger costs one
 * hp and is destroyed, and Update checks hp each frame to remove the boss once it is spent.
 */
using UnityEngine;

public class Boss: MonoBehaviour
{
    public float speed;
    private Rigidbody2D self;
    private bool isMovingRight;
    public EnemySpawner spawnerreference;
    public float hp;
    public GameObject doorToDestroy;

    void Start()
    {
        self = GetComponent<Rigidbody2D>();
        isMovingRight = false;
        spawnerreference = GameObject.Find("Enemy Spawner").GetComponent<EnemySpawner>();
        // Overrides any inspector value, so ten bullet hits finish the boss.
        hp = 10;
    }

    // Update is called once per frame
    void Update()
    {
        // Once hp reaches zero the boss is destroyed with its door and one object tagged Enemy.
        if(hp <= 0)
        {
            Destroy(GameObject.FindWithTag("Enemy"));
            Destroy(doorToDestroy);
            Destroy(gameObject);
        }

        if (isMovingRight)
        {
            self.velocity = new Vector2(speed, self.velocity.y);

        }
        else
        {
            self.velocity = new Vector2(-speed, self.velocity.y);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Wall" || collision.gameObject.tag == "Enemy" || collision.gameObject.tag == "Door 1")
        {
            isMovingRight = !isMovingRight;
            // Toggling flipX together with the direction keeps sprite facing matched to movement
            // only if both start matched.
            gameObject.GetComponent<SpriteRenderer>().flipX = !gameObject.GetComponent<SpriteRenderer>().flipX;
        }

        // Boss hit by bullet
        if (collision.gameObject.tag == "bullet")
        {
            hp--;
            Destroy(collision.gameObject);
        }
    }
}
