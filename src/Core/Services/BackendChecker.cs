/*
 * Checks whether the Gml backend answers and keeps the result in the shared
 * GlobalVariables.BackendInactive flag, which IsOffline reads. UpdateBackendStatus calls
 * BackendIsActive and stores the inverse of its result. Until that call runs, IsOffline reports
 * whatever the flag already holds.
 */
using Gml.Client;
using Gml.Client.Interfaces;
using Gml.Launcher.Core.Exceptions;
using Sentry;
using Splat;
using System.Net.Http;

namespace Gml.Launcher.Core.Services
{
    /// <summary>
    /// Backend availability service
    /// </summary>
    public class BackendChecker : IBackendChecker
    {
        private readonly IGmlClientManager _manager;
        public IGmlClientManager Manager => _manager;

        /// <summary>
        /// Whether the backend is unavailable
        /// </summary>
        public bool IsOffline => GlobalVariables.BackendInactive;

        public BackendChecker(IGmlClientManager? manager = null)
        {
            // When no manager is passed, the Splat service locator supplies one. If neither
            // provides a manager, construction fails.
            _manager = manager ?? Locator.Current.GetService<IGmlClientManager>() ?? throw new ServiceNotFoundException(typeof(IGmlClientManager));
        }

        /// <summary>
        /// Updates the backend status.
        /// </summary>
        public async Task UpdateBackendStatus()
        {
            var isActive = await BackendIsActive();
            GlobalVariables.BackendInactive = !isActive;
        }

        public async Task<bool> BackendIsActive()
        {
            try
            {
                // Timeouts and HTTP failures are sent to Sentry and printed, then reported as
                // offline. Any other exception reaches the caller.
                return await GmlClientManager.CheckApiAsync(_manager.HostUri.ToString());
            }
            catch (TaskCanceledException ex)
            {
                SentrySdk.CaptureException(ex);
                Console.WriteLine(ex);
                return false;
            }
            catch (HttpRequestException ex)
            {
                SentrySdk.CaptureException(ex);
                Console.WriteLine(ex);
                return false;
            }
        }
    }
}
