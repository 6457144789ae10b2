/*
 * Player avatar that ignores input until GameControl.OnStart turns on physics and jumps; while
 * alive, each mouse press below a height cap jumps and the body keeps rotating at -200 degrees per
 * second; any collision freezes it at the contact point, plays the explosion and reports the death
 * to GameControl.
 */
using UnityEngine;

public class FlappyCharacter : MonoBehaviour
{
    private Rigidbody2D rigidBody;
    private bool isDead = true;     //Has the player collided with a wall?

    void Start()
    {
        rigidBody = GetComponent<Rigidbody2D>();
        // Screen.height / 3 is integer division, e.g. 1920 gives 640.
        rigidBody.gravityScale = Screen.height / 3;
        GameControl.OnStart += OnGameStarted;
    }

    void OnGameStarted()
    {
        rigidBody.simulated = true;
        isDead = false;
        Jump();
    }

    void Update()
    {
        if (isDead == false)
        {
            //Check for the jump key.
            if (Input.GetMouseButtonDown(0))
            {
                // Taps at or above local y 1100 are ignored, capping how high jumps can carry.
                if(transform.localPosition.y < 1100)
                {
                    Jump();
                }
            }
            transform.Rotate(0, 0, Time.deltaTime * -200);
        }
    }

    private void Jump()
    {
        // Zeroing velocity first makes each jump the same height however fast the body was
        // falling.
        rigidBody.velocity = Vector2.zero;
        rigidBody.AddForce(new Vector2(0, 100 * Screen.height));
        SoundManager.instance.PlayFlappyTapSound();
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        rigidBody.velocity = Vector2.zero;
        isDead = true;      //Has died.
        Vector2 contactPoint = other.contacts[0].point;

        rigidBody.simulated = false;
        transform.position = new Vector3(contactPoint.x, contactPoint.y, 0);
        transform.localScale = new Vector3(1, 1, 1);

        GetComponent<Animator>().Play("explosion"); //Play dying animation.
        SoundManager.instance.PlayFlappyNadeSound();
        GameControl.instance.CharacterDied();
    }

    void OnDestroy()
    {
        GameControl.OnStart -= OnGameStarted;
    }
}
