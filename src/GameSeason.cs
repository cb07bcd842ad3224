/// <summary>
/// The four seasons, declared in yearly order from Spring to Winter.
/// </summary>
public enum GameSeason { Spring, Summer, Fall, Winter }
