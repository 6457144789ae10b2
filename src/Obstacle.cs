/*
 * Counts a point whenever a FlappyCharacter enters this object's trigger.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<FlappyCharacter>() != null)
        {
            GameControl.instance.CharacterScored();
        }
    }
}
