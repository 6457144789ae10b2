/*
 * Scrolls this body leftward at a speed scaled by screen height, halting it on GameControl's OnEnd
 * and restarting it on OnStart.
 */
using UnityEngine;

public class FlappyBackgroundScroller : MonoBehaviour
{
    public float scrollSpeed = 1;
    private Rigidbody2D rb2d;

    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        if(!GameControl.instance.gameOver)
        {
            // Scaled by Screen.height: speed 1 on a 1920-pixel-high screen gives -192 units per
            // second.
            rb2d.velocity = new Vector2(-scrollSpeed * Screen.height / 10f, 0);
        }

        GameControl.OnStart += OnGameStarted;
        GameControl.OnEnd += OnGameEnded;
    }

    void OnGameStarted() // setting velocity back when restarting the game
    {
        rb2d.velocity = new Vector2(-scrollSpeed * Screen.height / 10f, 0);
    }

    void OnGameEnded()
    {
        rb2d.velocity = Vector2.zero; 
    }

    void OnDestroy()
    {
        GameControl.OnStart -= OnGameStarted;
        GameControl.OnEnd -= OnGameEnded;
    }
}
