/*
 * Tests SentryController on the headless stubs. Every test runs _Ready through Ready, which starts
 * the SDK, keeps the current Sentry scope and adds a processor that records each outgoing event
 * into Events. Assertions then read tags, breadcrumbs and the recorded events.
 */
using System;
using System.Collections.Generic;
using Sentry;
using Xunit;

public class SentryControllerTests {
	readonly SentryController Controller = new();
	readonly List<SentryEvent> Events = new();

	/// <summary>
	/// Must run before any controller call whose event a test checks, because only events that pass
	/// the processor added here reach Events.
	/// </summary>
	Scope Ready() {
		Scope scope = null;
		Controller._Ready();
		SentrySdk.ConfigureScope(s => {
			scope = s;
			s.AddEventProcessor(e => { Events.Add(e); return e; });
		});
		return scope;
	}

	[Fact]
	public void ReadyTagsMachineAndVersion() {
		// The controller gets these names from the stub RenderingServer and OS, which read these
		// variables.
		Environment.SetEnvironmentVariable("GODOT_GPU_NAME", "AMD Custom GPU (Valve)");
		Environment.SetEnvironmentVariable("GODOT_CPU_NAME", "Intel Core i5");
		var tags = Ready().Tags;
		Assert.Equal("Valve (Customized AMD)", tags["gpu.brand"]);
		Assert.Equal("Intel", tags["cpu.brand"]);
		Assert.Equal("1.0.0", tags["maidmanager.version"]);
	}

	[Fact]
	public void ReportExceptionSendsEvent() {
		Ready();
		Controller._Report_Exception("boom");
		Assert.Equal("boom", Assert.Single(Events).Exception.Message);
	}

	[Fact]
	public void AddBreadcrumbAddsToScope() {
		var scope = Ready();
		Controller._Add_Breadcrumb("opened", "ui");
		Assert.Contains(scope.Breadcrumbs, b => b.Message == "opened" && b.Category == "ui");
	}

	[Fact]
	public void SetLocaleTagsScope() {
		var scope = Ready();
		Controller.SetLocale("fr");
		Assert.Equal("fr", scope.Tags["maidmanager.locale"]);
	}

	[Fact]
	public void SendDataReportTagsOnlyItsEvent() {
		var scope = Ready();
		Controller.SendDataReport("1.0.0");
		var e = Assert.Single(Events);
		Assert.Equal("1.0.0", e.Message.Message);
		// The country tag must be on the report's event but not on the scope, so it cannot reach
		// later events.
		Assert.Contains("culture.country", e.Tags.Keys);
		Assert.DoesNotContain("culture.country", scope.Tags.Keys);
	}
}
