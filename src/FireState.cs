/// <summary>
/// Three fire levels, from burning normally down to gone out.
/// </summary>
public enum FireState { Fire_Normal, Fire_Low, Fire_Out }
