/*
 * IO Config's start. Main creates the executive, simulated when IOConfigAppConfig_v3.xml in the
 * current folder says so and on the real paths otherwise, discovers the VISA devices and runs the
 * main window over the executive's context.
 */
using System;
using System.Windows.Forms;
using Agilent.BasebandStudio.IOConfig;

namespace IOConfig
{
    class MainClass
    {
        /// <summary>
        /// The VISA discovery timeout, in seconds.
        /// </summary>
        const int VisaDiscoveryTimeout_sec = 10;

        [STAThread]
        static void Main(string[] args)
        {
            IOConfigExecutive executive = IOConfigExecutive.Create(VisaDiscoveryTimeout_sec);
            executive.Context.RediscoverVisaDevices();
            Application.Run(new IOConfigMainForm(executive.Context));
        }
    }
}
