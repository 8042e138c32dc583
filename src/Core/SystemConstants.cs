/*
 * Holds string constants whose values are their own names, set through nameof. Each value
 * therefore matches its identifier exactly and follows it when renamed.
 */
using System.Diagnostics.CodeAnalysis;

namespace Gml.Launcher.Core;

/// <summary>
/// Constants used in the application.
/// </summary>
[SuppressMessage("ReSharper", "InconsistentNaming")]
public class SystemConstants
{
    public const string Success = nameof(Success);
    public const string ModDisabled = nameof(ModDisabled);
    public const string ModEnabled = nameof(ModEnabled);
    public const string ModsEmpty = nameof(ModsEmpty);
    public const string Empty = nameof(Empty);

    public const string MinecraftExceptionStartException = nameof(MinecraftExceptionStartException);
}
