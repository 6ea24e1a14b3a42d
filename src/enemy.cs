/*
 * Walks an enemy left or right at a constant speed and reverses on physics collisions with walls,
 * other enemies or the first door. A bullet hit destroys both the enemy and the bullet and raises
 * the spawner's shared defeat count. Once six are counted, the object tagged Door 1 is destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Enemy : MonoBehaviour
{
    public float speed;
    private Rigidbody2D self;
    private bool isMovingRight;
    public EnemySpawner spawnerreference;

    // Start is called before the first frame update
    void Start()
    {
        self = GetComponent<Rigidbody2D>();
        isMovingRight = false;
        spawnerreference = GameObject.Find("Enemy Spawner").GetComponent<EnemySpawner>();
    }

    // Update is called once per frame
    void Update()
    {
        if(isMovingRight)
        {
            self.velocity = new Vector2(speed, self.velocity.y);

        }
        else
        {
            self.velocity = new Vector2(-speed, self.velocity.y);
        }
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Wall" || collision.gameObject.tag == "Enemy" || collision.gameObject.tag == "Door 1")
        {
            isMovingRight = !isMovingRight;
        }

        // Enemy Defeated by Bullet
        if (collision.gameObject.tag == "bullet")
        {
            Destroy(gameObject);
            spawnerreference.enemycount +=1;
            Destroy(collision.gameObject);
        }

        // This runs on every collision, not only bullet hits, so any enemy bumping into something
        // after the sixth defeat also tries to remove the door.
        if (spawnerreference.enemycount >= 6){
            Debug.Log("all enemies gone");
            Destroy(GameObject.FindWithTag("Door 1"));
        }
    }
}
