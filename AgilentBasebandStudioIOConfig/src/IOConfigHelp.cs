/*
 * Builds the help file path from the BaseDir value under a local-machine registry key. If anything
 * fails, it returns just the bare file name.
 */
using System;
using Microsoft.Win32;

namespace Agilent.BasebandStudio.IOConfig
{
	/// <summary>
	/// Summary description for IOConfigHelp.
	/// </summary>
	public class IOConfigHelp
	{
		public static string GetHelpFile()
		{
			string helpDir = "";

			try
			{
				RegistryKey localMachineKey = Registry.LocalMachine;
				RegistryKey basebandStudioKey = localMachineKey.OpenSubKey(
					"SOFTWARE\\Agilent\\Baseband Studio\\");
				Object baseDir=basebandStudioKey.GetValue("BaseDir");
				basebandStudioKey.Close();
				// For example, a BaseDir of D gives D\IOConfig\IOconfig.chm. A missing key or
				// value throws here, the catch swallows it, and helpDir stays empty.
				helpDir = baseDir.ToString()+@"\IOConfig\";

			}
			catch
			{
			}

			return helpDir+"IOconfig.chm";
		}

	}
}
