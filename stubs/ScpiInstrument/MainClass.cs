/*
 * Stand-in for a signal generator: a SCPI server on port 5025 of the loopback address given first
 * on the command line, answering with the *IDN? reply, the option list and the LVDS loopback
 * result (PASS or FAIL) given after it. It answers *IDN?, DIAG:INFO:OPT? and :diag:bbg:test:res?
 * (an empty line until a :diag:bbg:test:lvds run), takes DISPlay:MESSage, :diag:bbg:fmwr:pers and
 * :diag:bbg:test:lvds, and prints every line it gets so a user sees it. Commands are matched
 * without regard to case. It serves until it is ended.
 *   mono ScpiInstrument.exe 127.0.0.2 "Agilent Technologies,E4438C,US40000001,C.05.00" "002,601" PASS
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ScpiInstrument
{
    class MainClass
    {
        private static string _Identity;
        private static string _Options;
        private static string _LoopbackResult;

        static void Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.Error.WriteLine("usage: ScpiInstrument.exe <loopback address> <*IDN? reply> <options> <PASS|FAIL>");
                Environment.Exit(2);
            }
            _Identity = args[1];
            _Options = args[2];
            _LoopbackResult = args[3];

            TcpListener listener = new TcpListener(IPAddress.Parse(args[0]), 5025);
            listener.Start();
            Console.WriteLine("Instrument " + args[0] + " is listening on port 5025.");

            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread connection = new Thread(new ParameterizedThreadStart(Serve));
                connection.IsBackground = true;
                connection.Start(client);
            }
        }

        private static void Serve(object connection)
        {
            using (TcpClient client = (TcpClient)connection)
            {
                StreamReader reader = new StreamReader(client.GetStream());
                StreamWriter writer = new StreamWriter(client.GetStream());
                writer.NewLine = "\n";
                writer.AutoFlush = true;
                string result = "";

                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    Console.WriteLine("<- " + line);
                    string command = line.Trim().ToUpperInvariant();
                    if (command == "*IDN?")
                    {
                        writer.WriteLine(_Identity);
                    }
                    else if (command == "DIAG:INFO:OPT?")
                    {
                        writer.WriteLine(_Options);
                    }
                    else if (command.StartsWith(":DIAG:BBG:TEST:LVDS"))
                    {
                        result = _LoopbackResult;
                    }
                    else if (command == ":DIAG:BBG:TEST:RES?")
                    {
                        writer.WriteLine(result);
                    }
                    else if (!command.StartsWith("DISPLAY:MESSAGE") && !command.StartsWith(":DIAG:BBG:FMWR:PERS"))
                    {
                        Console.WriteLine("   (not understood)");
                    }
                }
            }
        }
    }
}
