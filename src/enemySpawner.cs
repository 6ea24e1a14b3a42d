using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    // Spawns enemy prefab at a certain rate 

    public GameObject Enemy;
    public float respawnTime;
    private float timer;
    public float enemycount;
    public float enemyamt;

    // Start is called before the first frame update
    void Start()
    {
        // The first enemy appears after one full respawnTime, not immediately.
        timer = respawnTime;
        enemyamt = 0;
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        // At most six enemies are ever spawned, matching the six kills needed to open the door.
        if (timer <= 0 && enemyamt < 6)
        {
            // Spawns at the prefab's own position since no position is given.
            Instantiate(Enemy);
            timer = respawnTime;
            enemyamt++;
        }
    }
}
