namespace Gml.Launcher.Core.Services;

/// <summary>
/// Backend availability service
/// </summary>
public interface IBackendChecker
{
    bool IsOffline { get; }
    Task UpdateBackendStatus();
}
