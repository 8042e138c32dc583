namespace Gml.Launcher.Core.Storage;

/// <summary>
/// Key-value storage that survives restarts.
/// </summary>
public interface IStorageService
{
    /// <summary>
    /// The stored value, or the default for a key never set.
    /// </summary>
    Task<T?> GetAsync<T>(string key);

    Task SetAsync<T>(string key, T value);
}
