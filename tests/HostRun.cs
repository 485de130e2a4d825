// Runs the start as a player does: a new host process (dotnet host.dll) on its own save folder,
// commands on standard input, the printed screen returned. A second Run on the same folder is a restart.
using System.Diagnostics;
using System.IO;

namespace tests
{
	public static class HostRun
	{
		public static string NewData()
		{
			return Directory.CreateTempSubdirectory("foodtruck").FullName;
		}

		public static string Run(string data, string commands, string lang = "en_US.UTF-8")
		{
			string dir = Path.GetDirectoryName(typeof(host.Game).Assembly.Location);
			var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(dir, "host.dll") + "\"")
			{
				WorkingDirectory = dir,
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
			};
			info.Environment["FOODTRUCK_DATA"] = data;
			info.Environment["LANG"] = lang;
			using (Process p = Process.Start(info))
			{
				// Stderr is drained and dropped, so a full error pipe cannot block the host while
				// stdout is read to its end.
				p.ErrorDataReceived += (s, e) => { };
				p.BeginErrorReadLine();
				// The trailing quit lets the host exit, so ReadToEnd returns; closing stdin ends
				// input too.
				p.StandardInput.Write(commands.Replace("; ", "\n") + "\nquit\n");
				p.StandardInput.Close();
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return output;
			}
		}
	}
}
