/*
 * Looks up a user's privilege or role name and color over HTTP and returns it as a PrivilegeInfo,
 * or null when no usable answer comes back. The escaped user name is appended to a fixed base URL.
 * The JSON reply is read into private response classes, with property names matched
 * case-insensitively.
 */
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using Gml.Launcher.Models;

namespace Gml.Launcher.Core.Services;

public class PrivilegeService : IPrivilegeService
{
    private const string PrivilegesUrl = "https://launcher.example/api/privileges/";
    private static readonly JsonSerializerOptions SerializerOptions = new JsonSerializerOptions
    {
        PropertyNameCaseInsensitive = true
    };

    private readonly HttpClient _httpClient;

    public PrivilegeService(HttpClient? httpClient = null)
    {
        // Without an injected client, each service instance creates its own client with a
        // ten-second timeout.
        _httpClient = httpClient ?? new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
    }

    public async Task<PrivilegeInfo?> GetPrivilegeAsync(string userName, CancellationToken cancellationToken = default)
    {
        // A blank name returns null before any request is made.
        if (string.IsNullOrWhiteSpace(userName))
            return null;

        try
        {
            // Escaping keeps characters such as spaces or slashes in the name inside a single path
            // segment.
            var requestUri = PrivilegesUrl + Uri.EscapeDataString(userName);
            using var response = await _httpClient.GetAsync(requestUri, cancellationToken);
            if (!response.IsSuccessStatusCode)
                return null;

            var stream = await response.Content.ReadAsStreamAsync(cancellationToken);
            await using (stream)
            {
                var payload = await JsonSerializer.DeserializeAsync<PrivilegeResponse>(stream, SerializerOptions, cancellationToken);
                // A privilege object takes priority. The role object is used only when privilege
                // is absent.
                var info = payload?.Privilege ?? payload?.Role;
                // An entry whose name is empty or whitespace counts as no privilege, whatever its
                // color.
                if (string.IsNullOrWhiteSpace(info?.Name))
                    return null;

                return new PrivilegeInfo(info.Name!, info.Color);
            }
        }
        catch (Exception)
        {
            // Any failure, including cancellation, network errors and malformed JSON, produces
            // null instead of an exception.
            return null;
        }
    }

    private class PrivilegeResponse
    {
        [JsonPropertyName("privilege")]
        public RoleResponse? Privilege { get; set; }

        [JsonPropertyName("role")]
        public RoleResponse? Role { get; set; }
    }

    private class RoleResponse
    {
        [JsonPropertyName("name")]
        public string? Name { get; set; }

        [JsonPropertyName("color")]
        public string? Color { get; set; }
    }
}
