/// <summary>
/// Two sex values; male comes first and so is the default value.
/// </summary>
public enum Gender { male, female }
