using UnityEngine;

/// <summary>
/// Debug driver that an AnimalSpawner hands to the animals it spawns (AnimalController.myScripter).
/// </summary>
public class AnimalScripter : MonoBehaviour {
}
