using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LightMemory.Tests
{
	/// <summary>
	/// A fresh engine for each test: no objects, the clock at 0, PlayerPrefs in a file of its own,
	/// and the log captured.
	/// </summary>
	public class TestWorld : IDisposable
	{
		readonly string mPrefsPath = Path.Combine(Path.GetTempPath(), "lightmemory-test-" + Guid.NewGuid().ToString("N") + ".prefs");
		readonly TextWriter mConsole = Console.Out;
		protected readonly StringWriter log = new StringWriter();

		public TestWorld()
		{
			Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", mPrefsPath);
			Engine.Reset();
			Prime31.IAP.sPaid = false;
			Console.SetOut(log);
		}

		/// <summary>The log written since the last call.</summary>
		protected string TakeLog()
		{
			string text = log.ToString();
			log.GetStringBuilder().Clear();
			return text;
		}

		public virtual void Dispose()
		{
			Console.SetOut(mConsole);
			Engine.Reset();
			if (File.Exists(mPrefsPath)) File.Delete(mPrefsPath);
		}
	}
}
