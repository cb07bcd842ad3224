/// <summary>
/// Tutorial checks on hunting commands, from attack and ambush choices to cancel.
/// </summary>
public enum TutorialCommandCheck { none, attack_choice, ambush_choice, keep_searching_choice, cancel }
