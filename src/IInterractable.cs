/*
 * Contract for objects the player can interact with: a type tag, plus access to the implementing
 * MonoBehaviour.
 */
using UnityEngine;

public interface IInterractable
{
	InterractableType interractale_type { get; }

	MonoBehaviour GetMB();
}
