namespace Gml.Launcher.Core;

/// <summary>
/// State shared across the application.
/// </summary>
public static class GlobalVariables
{
    /// <summary>
    /// Whether the last backend check found the backend unreachable.
    /// </summary>
    public static bool BackendInactive { get; set; }
}
