// Stand-in for the launcher's backend server: answers the API check, signs in the accounts of
// accounts.json (with a two-factor code where one is set) and serves one placeholder avatar.
// Start: dotnet run --project stubs/Backend -- --urls http://127.0.0.1:5080
using System.Text.Json;
using Gml.Client.Models;

var app = WebApplication.Create(args);
var accounts = JsonSerializer.Deserialize<Account[]>(
    File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "accounts.json")), JsonSerializerOptions.Web)!;
var avatar = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "avatar.png"));

app.MapGet("/", () => Results.Ok());

app.MapPost("/api/auth/signin", (SignInRequest request) =>
{
    var account = accounts.FirstOrDefault(a => a.Login == request.Login && a.Password == request.Password);
    if (account is null)
        return Results.Json(new AuthResult(null, "Неверный логин или пароль", false), statusCode: 401);

    if (account.TwoFactorCode is not null && string.IsNullOrEmpty(request.TwoFactorCode))
        return Results.Json(new AuthResult(null, "Нужен код подтверждения", true), statusCode: 401);

    if (account.TwoFactorCode is not null && request.TwoFactorCode != account.TwoFactorCode)
        return Results.Json(new AuthResult(null, "Неверный код подтверждения", true), statusCode: 401);

    return Results.Json(new AuthResult(new AuthLauncherUser { Name = account.Name, Uuid = account.Uuid }, null, false));
});

app.MapGet("/avatars/{name}", (string name) => Results.File(avatar, "image/png"));

app.Run();

record Account(string Login, string Password, string Name, string Uuid, string? TwoFactorCode);

record SignInRequest(string Login, string Password, string? TwoFactorCode);
