using UnityEngine;

public class PlayerGroundChecker : MonoBehaviour {

    PlayerController character;
    int grounds;

    void Start()
    {
        // MainConroller.Instance and its player must already exist when this Start runs.
        character = MainConroller.Instance.player;
    }

    void OnTriggerEnter(Collider other)
    {
        // Only layer 12 counts; the flag clears when the last overlapping ground collider is left.
        if (other.gameObject.layer == 12)
        {
            grounds++;
            character.IsGrounded = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == 12)
        {
            grounds--;
            character.IsGrounded = grounds > 0;
        }
    }
}
