using System.Net;
using System.Net.Sockets;
using System.Text;
using Avalonia;
using Avalonia.Headless;
using Avalonia.ReactiveUI;
using Avalonia.Threading;
using Gml.Launcher;
using Gml.Launcher.Tests;

[assembly: AvaloniaTestApplication(typeof(TestApp))]
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Gml.Launcher.Tests;

/// <summary>
/// Runs the launcher's App with no display, and gives each test a fresh storage folder and backend address.
/// </summary>
public static class TestApp
{
    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<App>().UseReactiveUI().UseHeadless(new AvaloniaHeadlessPlatformOptions());

    /// <summary>
    /// Registers the services as the start does, with storage under a new folder and the given backend.
    /// </summary>
    public static void Configure(string host)
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory().FullName);
        Environment.SetEnvironmentVariable("LAUNCHER_HOST", host);
        App.ConfigureServices();
    }

    public static string ClosedPortHost()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return $"http://127.0.0.1:{port}/";
    }

    public static async Task WaitFor(Func<bool> condition)
    {
        for (var i = 0; i < 250 && !condition(); i++)
        {
            Dispatcher.UIThread.RunJobs();
            await Task.Delay(20);
        }

        Assert.True(condition());
    }
}

/// <summary>
/// A backend on 127.0.0.1 whose answers the test gives: (status, JSON body) for each request body.
/// </summary>
public sealed class TestBackend : IDisposable
{
    private readonly HttpListener _listener = new();

    public TestBackend(Func<string, (int Status, string Body)> answer)
    {
        Host = TestApp.ClosedPortHost();
        _listener.Prefixes.Add(Host);
        _listener.Start();
        _ = Task.Run(async () =>
        {
            while (_listener.IsListening)
            {
                var context = await _listener.GetContextAsync();
                var (status, body) = answer(await new StreamReader(context.Request.InputStream).ReadToEndAsync());
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(body));
                context.Response.Close();
            }
        });
    }

    public string Host { get; }

    public void Dispose() => _listener.Close();
}
