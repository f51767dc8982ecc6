// Stand-in for Sentry.Profiling, which is not served: profiles nothing.
namespace Sentry.Profiling {
	public class ProfilingIntegration : Integrations.ISdkIntegration {
		/// <summary>
		/// The timeout is ignored.
		/// </summary>
		public ProfilingIntegration(System.TimeSpan startupTimeout) {}
		public void Register(IHub hub, SentryOptions options) {}
	}
}
