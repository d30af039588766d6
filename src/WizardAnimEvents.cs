/*
 * Relays the AE_Attack animation event to the linked Wizard's Attack.
 */
using UnityEngine;

public class WizardAnimEvents : MonoBehaviour
{
	public void AE_Attack()
	{
		this.obj.Attack();
	}

	public Wizard obj;
}
