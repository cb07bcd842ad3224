/// <summary>
/// Transport kinds; none is the only value and so the default.
/// </summary>
public enum TransportType { none }
