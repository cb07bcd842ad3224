/// <summary>
/// The states an animal can be in, from spawn through despawn.
/// </summary>
public enum AnimalState { spawn, idle, wander, migrate, standWait, attack, attackWait, flee, death, despawn }
