/*
 * Drives the player with horizontal input and jump force, tracks the grounded state with a
 * downward linecast, and feeds the Moving and Ground flags to the Animator. Touching an Enemy or
 * Hazard, through a trigger or a collision, reloads scene 0, and a Door 2 trigger loads scene 2.
 * Pressing Q or E against the direction of movement turns the sprite that way for one second
 * before normal facing resumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    public float speed;
    public float jumpheight;
    public LayerMask mask;
    bool isFlipped;
    private Rigidbody2D self;
    private bool canJump;
    private Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        self = gameObject.GetComponent<Rigidbody2D>();
        anim = gameObject.GetComponent<Animator>();
        canJump = true;
    }

    // Update is called once per frame
    void Update()
    {
        // restart if press r
        if (Input.GetKeyDown(KeyCode.R))
        {
            SceneManager.LoadScene(0, LoadSceneMode.Single);
        }

        if (Input.GetAxis("Horizontal") != 0)
        {
            // Velocity is only set while input is nonzero, so releasing the keys leaves horizontal
            // velocity to the physics engine rather than zeroing it.
            self.velocity = new Vector2(speed * Input.GetAxis("Horizontal"), self.velocity.y);
        }

        if (Input.GetButtonDown("Jump") && canJump)
        {
            canJump = false;
            self.AddForce(Vector2.up * jumpheight);
        }

        // check if player can jump again
        if (self.velocity.y <= 0 && Physics2D.Linecast(self.position, self.position + Vector2.down * 1.8f, mask))
        {
            // on the ground
            canJump = true;
        }
        else
        {
            // jumping
            canJump = false;
        }

        // set animations
        if (self.velocity != Vector2.zero)
        {
            //moving
            anim.SetBool("Moving", true);
        }
        else
        {
            anim.SetBool("Moving", false);
        }
        anim.SetBool("Ground",canJump);
        

        // flip sprite if moving
        if (self.velocity.x > 0 && Input.GetKeyDown(KeyCode.Q))
        {
            // Pressing Q while moving right faces the sprite left, and isFlipped then blocks the
            // velocity-based facing below until resetFlip clears it one second later.
            gameObject.GetComponent<SpriteRenderer>().flipX = true;
            isFlipped = true;
            StartCoroutine("resetFlip");
        }
        else if (self.velocity.x < 0 && Input.GetKeyDown(KeyCode.E))
        {
            gameObject.GetComponent<SpriteRenderer>().flipX = false;
            isFlipped = true;
            StartCoroutine("resetFlip");
        }
        else if (self.velocity.x < 0 && !isFlipped)
        {
            // Normal facing follows the sign of x velocity, and at zero x velocity the current
            // facing is kept.
            gameObject.GetComponent<SpriteRenderer>().flipX = true;
        }
        else if(self.velocity.x > 0 && !isFlipped)
        {
            gameObject.GetComponent<SpriteRenderer>().flipX = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Winning/Finish Line Switch Scene
        if (collision.gameObject.tag == "Door 2")
        {
            SceneManager.LoadScene(2);
        }

        // Enemy and Trap Switch Scene
        if (collision.gameObject.tag == "Enemy" || collision.gameObject.tag == "Hazard")
        {
            SceneManager.LoadScene(0);
        }
     }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Enemy and Trap Switch Scene
        if (collision.gameObject.tag == "Enemy" || collision.gameObject.tag == "Hazard")
        {
            SceneManager.LoadScene(0);
        }
    }
    IEnumerator resetFlip()
    {
        // Each Q or E flip starts its own coroutine, so an earlier one may clear isFlipped before
        // a later flip's second is up.
        yield return new WaitForSeconds(1);
        isFlipped = false;
    }
}
