using UnityEngine;

public class PlayerGroundChecker : MonoBehaviour {

    PlayerController character;

    void Start()
    {
        // MainConroller.Instance and its player must already exist when this Start runs.
        character = MainConroller.Instance.player;
    }

    void OnTriggerEnter(Collider other)
    {
        // Only layer 12 counts; each exit clears the flag without counting overlapping colliders.
        if (other.gameObject.layer == 12)
        {
            character.IsGrounded = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == 12)
        {
            character.IsGrounded = false;
        }
    }
}
