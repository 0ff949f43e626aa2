using UnityEngine;

/// <summary>
/// Marks the "OneTime" object that MusicIndex makes once and keeps across scenes.
/// </summary>
public class OnlyOne : MonoBehaviour {
}
