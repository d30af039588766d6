/*
 * Fills two UI Text fields: one with a task description, the other with a "Completed: now/req"
 * count, which can also be cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionBox : MonoBehaviour {
	public Text task;
	public Text progress;

	public void SetText( string text ) {
		task.text = text;
	}

	public void SetProgress( int now, int req ) {
		progress.text = string.Format( "Completed: {0}/{1}", now.ToString(), req.ToString() );
	}

	public void HideProgress() {
		progress.text = string.Empty;
	}
}
