using System.Text.Json;
using System.Text.Json.Nodes;

namespace Gml.Launcher.Core.Storage;

/// <summary>
/// Keeps every key and value in one JSON file.
/// </summary>
public class LocalStorageService : IStorageService
{
    private readonly string _filePath;

    public LocalStorageService(string filePath)
    {
        _filePath = filePath;
    }

    public async Task<T?> GetAsync<T>(string key)
    {
        var values = await ReadAsync();
        // A missing key or a JSON null gives default(T).
        return values[key] is { } value ? value.Deserialize<T>() : default;
    }

    public async Task SetAsync<T>(string key, T value)
    {
        var values = await ReadAsync();
        // Read, modify, write: other keys are kept and only this key is replaced.
        values[key] = JsonSerializer.SerializeToNode(value);

        // The folder is created on the first write.
        Directory.CreateDirectory(Path.GetDirectoryName(_filePath)!);
        await File.WriteAllTextAsync(_filePath, values.ToJsonString());
    }

    private async Task<JsonObject> ReadAsync()
    {
        if (!File.Exists(_filePath))
            return new JsonObject();

        // A missing file or a non-object root reads as empty, while malformed JSON throws.
        return JsonNode.Parse(await File.ReadAllTextAsync(_filePath)) as JsonObject ?? new JsonObject();
    }
}
