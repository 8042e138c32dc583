namespace Gml.Launcher.Core.Exceptions;

/// <summary>
/// Thrown when a service is neither passed in nor registered in the Locator.
/// </summary>
public class ServiceNotFoundException(Type serviceType)
    : Exception($"Service {serviceType.FullName} is not registered");
