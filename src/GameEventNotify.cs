/// <summary>
/// Game events that can be notified; none, the first value, is the default.
/// </summary>
public enum GameEventNotify { none, first_dangerous_animal, first_fall, first_flint, first_hunt, first_summer, low_fire, animal_carcass_rotted, baby_died_nopickup }
