/// <summary>
/// Tutorial event kinds: an animal killed or butchered, a camp deconstructed.
/// </summary>
public enum TutorialEventNotify { none, animal_killed, animal_butchered, camp_deconstructed }
