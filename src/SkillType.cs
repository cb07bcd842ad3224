/// <summary>
/// Skill categories; the tribe panel's category buttons pass these names for parsing.
/// </summary>
public enum SkillType { Basic, Build, Craft, Gather, Hunt, Tend, Need }
