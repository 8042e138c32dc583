// Stand-in for the backend client library: the answer to a sign-in request.
namespace Gml.Client.Models;

/// <summary>
/// The signed-in user, or the server's message, or that a two-factor code is needed.
/// </summary>
public record AuthResult(AuthLauncherUser? User, string? Message, bool IsTwoFactorRequired);
