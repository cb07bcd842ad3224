/// <summary>
/// Stocks the HUD shows as percentage gauges, one gauge per value.
/// </summary>
public enum GameStat { perishableFood, preservedFood, rawFood, fuel, storage }
