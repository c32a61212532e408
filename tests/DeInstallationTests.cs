/*
 * Runs DeInstallation.exe under mono as its own process and checks that it calls MsiExec.exe with
 * /x, the product code and /qb. The "stubs" folder is put first on PATH, so its MsiExec.exe is
 * found before any other. Parallel test runs are switched off for the whole assembly.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class DeInstallationTests
	{
		[Fact]
		public void MainStartetDenWindowsInstallerZumEntfernenDesProdukts()
		{
			string basis = AppDomain.CurrentDomain.BaseDirectory;
			string stubs = basis;
			// Walks up from the test's base directory, one parent at a time, until a folder
			// holding stubs/MsiExec.exe is found.
			while (!File.Exists(Path.Combine(stubs, "stubs", "MsiExec.exe")))
				stubs = Path.GetDirectoryName(stubs.TrimEnd(Path.DirectorySeparatorChar));
			var start = new ProcessStartInfo("mono", "\"" + Path.Combine(basis, "DeInstallation.exe") + "\"");
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.EnvironmentVariables["PATH"] = Path.Combine(stubs, "stubs") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH");

			string ausgabe;
			using (Process prozess = Process.Start(start))
			{
				// Das Installer-Stand-in erbt die Ausgabe, so dass ReadToEnd auch auf dessen Bericht wartet.
				ausgabe = prozess.StandardOutput.ReadToEnd();
				prozess.WaitForExit();
			}

			// The expected output is the called program's report of the exact arguments it
			// received.
			Assert.Equal("MsiExec.exe (stand-in): /x {1B777E72-60C6-494B-A06B-435B111E0C35} /qb", ausgabe.Trim());
		}
	}
}
