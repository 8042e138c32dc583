namespace Gml.Launcher.Models;

/// <summary>
/// A player's rank: its name and colour
/// </summary>
public record PrivilegeInfo(string Name, string? Color);
