/// <summary>
/// Four life stages, declared in order from Baby to Senior.
/// </summary>
public enum AgeLimits { Baby, Child, Adult, Senior }
