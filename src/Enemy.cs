using UnityEngine;

public class Enemy : MonoBehaviour {

	/// <summary>
	/// Name of the idle animation, queued on the level select preview.
	/// </summary>
	public string IdlePose;
}
