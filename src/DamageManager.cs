using UnityEngine;

/// <summary>
/// Takes hits on an animal in the game scene; switched off on the level select preview.
/// </summary>
public class DamageManager : MonoBehaviour {
}
