/// <summary>
/// Tool kinds; none is the only value and so the default.
/// </summary>
public enum ToolType { none }
