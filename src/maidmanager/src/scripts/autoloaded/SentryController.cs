/*
 * Starts Sentry error, trace and profile reporting when the node becomes ready. It then tags the
 * scope with OS, CPU, GPU, memory, monitor and game-version details and a per-device user id, so
 * later events carry them. Public methods let other scripts report an exception from a string, add
 * breadcrumbs, tag the locale and send an info message. The brand helpers pick a vendor label by
 * substring checks.
 */
using System;
using System.Globalization;
using Godot;
using Sentry;
using Sentry.Profiling;

public partial class SentryController : Node {
	public override void _Ready() {
		SentrySdk.Init(options => {
			options.Dsn = System.Environment.GetEnvironmentVariable("SENTRY_DSN") ?? "<SENTRY_DSN>";
			options.AutoSessionTracking = true;
			// A rate of 1 samples every transaction, and every profile below.
			options.TracesSampleRate = 1;
			options.ProfilesSampleRate = 1;
			options.AddIntegration(new ProfilingIntegration(TimeSpan.FromMilliseconds(500)));
		});
		
		SentrySdk.ConfigureScope(s => {
			var displaySize = DisplayServer.ScreenGetSize(DisplayServer.WindowGetCurrentScreen());
			var GPUName = RenderingServer.GetVideoAdapterName();
			
			s.SetTag("os.name", OS.GetDistributionName());
			s.SetTag("os.version", OS.GetVersionAlias());
			s.SetTag("cpu.cores", OS.GetProcessorCount().ToString());
			s.SetTag("gpu.name", GPUName);
			s.SetTag("gpu.brand", _GetGPUBrand(GPUName));
			s.SetTag("gpu.version", RenderingServer.GetVideoAdapterApiVersion());
			// Three integer divisions by 1024 give whole gibibytes, rounded down: 17179869184
			// bytes becomes "16".
			s.SetTag("memory.total", ((ulong)OS.GetMemoryInfo()["physical"] / 1024 / 1024 / 1024).ToString());
			s.SetTag("monitor.resolution", $"{displaySize.X}x{displaySize.Y}");
			s.SetTag("monitor.refresh_rate", Math.Round(DisplayServer.ScreenGetRefreshRate(DisplayServer.WindowGetCurrentScreen())).ToString());
			s.SetTag("maidmanager.version", (string)ProjectSettings.GetSetting("application/config/version"));
			s.User = new SentryUser {
				Id = OS.GetUniqueId(),
			};
			
			var CPUName = OS.GetProcessorName();
			s.SetTag("cpu.name", CPUName);
			s.SetTag("cpu.brand", _GetCPUBrand(CPUName));
			
		});
		SentrySdk.AddBreadcrumb("Sentry initialized", "init");
	}
	
	public void _Report_Exception(string exception) { 
		SentrySdk.CaptureException(new Exception(exception));
	}

	public void _Add_Breadcrumb(string message, string category = "", BreadcrumbLevel level = BreadcrumbLevel.Info) {
		SentrySdk.AddBreadcrumb(message, category, null, null, level);
	}

	public void SetLocale(string locale) {
		SentrySdk.SetTag("maidmanager.locale", locale);
	}

	public void SendDataReport(string version) {
		// The country tag is set only around this one message and then removed, so later events
		// don't carry it.
		SentrySdk.SetTag("culture.country", RegionInfo.CurrentRegion.ThreeLetterWindowsRegionName);
		SentrySdk.CaptureMessage(version, SentryLevel.Info);
		SentrySdk.UnsetTag("culture.country");
	}

	private string _GetGPUBrand(string GPUName) {
		var lowerGPU = GPUName.ToLower();
		// Order matters: a name containing both "valve" and "AMD" gets the customized label before
		// the plain AMD check. "valve" alone falls through to the later Valve branch.
		if(lowerGPU.Contains("nvidia") || GPUName.Contains("RTX") || GPUName.Contains("GTX")) {
			return "NVIDIA";
		} else if (lowerGPU.Contains("valve") && GPUName.Contains("AMD")) {
			return "Valve (Customized AMD)";
		} else if (GPUName.Contains("AMD") || GPUName.Contains("Radeon")) {
			return "AMD";
		} else if (lowerGPU.Contains("intel")) {
			return "Intel";
		} else if (lowerGPU.Contains("apple")) {
			return "Apple";
		} else if (lowerGPU.Contains("valve")) {
			return "Valve";
		}
		return "UNIDENTIFIED";
	}
	private string _GetCPUBrand(string CPUName) { 
		// Both matches are case-sensitive. A name with neither substring returns "UNIDENTIFIED".
		if(CPUName.Contains("AMD")) {
			return "AMD";
		} else if (CPUName.Contains("Intel")) {
			return "Intel";
		}
		return "UNIDENTIFIED";
	}
}
