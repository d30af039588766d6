/*
 * Forwards trigger contacts of one of the player's reach spheres: Init stores two callbacks, and
 * each collider entering or leaving that carries an IInterractable component is passed to the
 * matching callback. Before Init, or for colliders without the interface, nothing happens.
 */
using System;
using UnityEngine;

/// <summary>
/// The player's reach trigger: reports objects with an IInterractable entering and leaving it.
/// </summary>
public class InterractableSercher : MonoBehaviour
{
    private Action<IInterractable> on_enter;
    private Action<IInterractable> on_exit;

    public void Init(Action<IInterractable> enter, Action<IInterractable> exit)
    {
        on_enter = enter;
        on_exit = exit;
    }

    void OnTriggerEnter(Collider other)
    {
        IInterractable interractable = other.GetComponent<IInterractable>();
        if (interractable != null && on_enter != null) on_enter(interractable);
    }

    void OnTriggerExit(Collider other)
    {
        IInterractable interractable = other.GetComponent<IInterractable>();
        if (interractable != null && on_exit != null) on_exit(interractable);
    }
}
