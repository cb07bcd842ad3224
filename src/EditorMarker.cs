using UnityEngine;

/// <summary>
/// Placement marker under a ResourceSpawner: the spawned resource takes its scale and its sprite
/// sorting.
/// </summary>
public class EditorMarker : MonoBehaviour {
}
