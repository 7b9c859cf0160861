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
			string blankStr = "";

			try
			{
				RegistryKey BaseBandKey = Registry.LocalMachine;
				RegistryKey UserChoiceKey = BaseBandKey.OpenSubKey(
					"SOFTWARE\\Agilent\\Baseband Studio\\");
				Object UserObj=UserChoiceKey.GetValue("BaseDir");
				UserChoiceKey.Close();
				// For example, a BaseDir of D gives D\IOConfig\IOconfig.chm. A missing key or
				// value throws here, the catch swallows it, and blankStr stays empty.
				blankStr = (String)UserObj.ToString()+@"\IOConfig\";

			}
			catch
			{
			}

			return blankStr+"IOconfig.chm";
		}

	}
}
