// Stand-in for the Godot engine, as a headless machine: Engine.Main starts the autoload.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Godot {
	public class Node {
		public virtual void _Ready() {}
	}
	public struct Vector2I {
		public int X, Y;
	}
	public static class DisplayServer {
		public static int WindowGetCurrentScreen() => 0;
		public static Vector2I ScreenGetSize(int screen) => new();
		public static float ScreenGetRefreshRate(int screen) => -1;
	}
	public static class RenderingServer {
		/// <summary>
		/// Reads the GODOT_GPU_NAME variable, or gives an empty string; Godot asks the graphics
		/// driver instead.
		/// </summary>
		public static string GetVideoAdapterName() => Environment.GetEnvironmentVariable("GODOT_GPU_NAME") ?? "";
		public static string GetVideoAdapterApiVersion() => "";
	}
	public static class OS {
		public static string GetDistributionName() => Environment.OSVersion.Platform.ToString();
		public static string GetVersionAlias() => Environment.OSVersion.VersionString;
		public static int GetProcessorCount() => Environment.ProcessorCount;
		public static string GetProcessorName() => Environment.GetEnvironmentVariable("GODOT_CPU_NAME") ?? "";
		public static string GetUniqueId() => Environment.MachineName;
		public static Dictionary<string, object> GetMemoryInfo() => new() { ["physical"] = (ulong)GC.GetGCMemoryInfo().TotalAvailableMemoryBytes };
	}
	public static class ProjectSettings {
		public static object GetSetting(string name) {
			var section = "";
			foreach(var line in File.ReadLines(AppContext.BaseDirectory + "project.godot")) {
				var pair = line.Split('=', 2);
				if(section + pair[0] == name) {
					// Gives the raw text with quotes trimmed, while Godot parses the value into a
					// typed Variant.
					return pair[1].Trim('"');
				}
				if(line.StartsWith('[')) {
					section = line.Trim('[', ']') + "/";
				}
			}
			return null;
		}
	}
	public static class Engine {
		public static void Main() {
			var node = new SentryController();
			node._Ready();
			string line;
			while((line = Console.ReadLine()) != null) {
				var args = line.Split('\t');
				typeof(SentryController).InvokeMember(args[0], BindingFlags.InvokeMethod | BindingFlags.OptionalParamBinding, null, node, args[1..]);
			}
		}
	}
}
