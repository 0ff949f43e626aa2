using UnityEngine;

/// <summary>
/// An animal's health in the game scene; switched off on the level select preview.
/// </summary>
public class Blood : MonoBehaviour {
}
