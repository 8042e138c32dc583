// Stand-in for the backend client library's manager: real HTTP to the backend address.
using System.Net;
using System.Net.Http.Json;
using Gml.Client.Interfaces;
using Gml.Client.Models;

namespace Gml.Client;

/// <summary>
/// HTTP client of the launcher's backend at <see cref="HostUri"/>.
/// </summary>
public class GmlClientManager : IGmlClientManager
{
    private static readonly HttpClient Http = new() { Timeout = TimeSpan.FromSeconds(10) };

    public Uri HostUri { get; }

    public GmlClientManager(string host)
    {
        HostUri = new Uri(host.EndsWith('/') ? host : host + "/");
    }

    /// <summary>
    /// Sends GET to the host; an unreachable host throws as HttpClient throws.
    /// </summary>
    public static async Task<bool> CheckApiAsync(string host)
    {
        using var response = await Http.GetAsync(host);
        return response.IsSuccessStatusCode;
    }

    public async Task<AuthResult> SignInAsync(string login, string password, string? twoFactorCode = null)
    {
        using var response = await Http.PostAsJsonAsync(new Uri(HostUri, "api/auth/signin"),
            new { login, password, twoFactorCode });

        // A refusal comes as 401 with a message; any other failure is the server's fault.
        if (response.StatusCode != HttpStatusCode.Unauthorized)
            response.EnsureSuccessStatusCode();

        return await response.Content.ReadFromJsonAsync<AuthResult>()
               ?? throw new HttpRequestException("Empty answer from the server");
    }
}
