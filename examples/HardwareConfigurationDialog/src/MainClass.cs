/*
 * The dialogs library's example: shows the hardware-configuration dialog and prints the
 * card-and-source pair chosen with OK, or that none was.
 */
using System;
using System.Windows.Forms;
using Agilent.BasebandStudio.IOConfig.Resources;
using Agilent.BasebandStudio.Resources;

namespace HardwareConfigurationDialog
{
    class MainClass
    {
        [STAThread]
        static void Main(string[] args)
        {
            MercurySourcePairResourceDialog dialog = new MercurySourcePairResourceDialog();
            if (dialog.ShowDialog() == DialogResult.OK && dialog.SelectedMercurySourcePairResource != null)
            {
                MercurySourcePairResource pair = dialog.SelectedMercurySourcePairResource;
                Console.WriteLine("Chosen: " + pair.Mercury.Name + " & " + pair.MessengerSource.Address.VisaResourceName);
            }
            else
            {
                Console.WriteLine("No hardware configuration was chosen.");
            }
        }
    }
}
