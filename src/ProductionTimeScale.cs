/// <summary>
/// Units a production time can be given in, from seconds to days.
/// </summary>
public enum ProductionTimeScale { seconds, minutes, hours, days }
