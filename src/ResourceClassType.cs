/// <summary>
/// Kind of a ResourceInfo. Each name is a folder under Resources/ResourceInfo that holds its prefabs.
/// </summary>
public enum ResourceClassType { none, SavedProps, Products }
