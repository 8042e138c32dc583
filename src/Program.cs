using Avalonia;
using Avalonia.ReactiveUI;

namespace Gml.Launcher;

internal static class Program
{
    /// <summary>
    /// The UI thread runs in a single-threaded apartment, which Windows UI APIs such as the
    /// clipboard require.
    /// </summary>
    [STAThread]
    public static void Main(string[] args)
    {
        BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);
    }

    public static AppBuilder BuildAvaloniaApp()
    {
        return AppBuilder.Configure<App>()
            .UsePlatformDetect()
            .UseReactiveUI()
            .LogToTrace();
    }
}
