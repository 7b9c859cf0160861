/*
 * Stands in for a board session by serving every call from memory and a simulation model instead
 * of hardware. The constructor loads a flash image file into an in-memory buffer. It then uses an
 * adapter around this same session to write the simulation's name into the flash utility area.
 * Signal and LED properties map to U1 registers on the model, and U2 configuration, registers and
 * streams pass straight through to it.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Agilent.BasebandStudio.N5101A.Runtime;
using Agilent.BasebandStudio.N5101A.Remote;


namespace Agilent.BasebandStudio.N5101A.Simulation
{
	public class SimulatedMercurySession : RemoteMercurySession
	{

		/// <summary>
		/// Holds the whole flash contents. All flash reads and writes go here, so changes last only
		/// as long as the session and never reach the image file.
		/// </summary>
		byte[] _Flash;
		MercurySimulation _Simulation;

		public SimulatedMercurySession(MercurySimulation simulation)
		{
			_Flash = new byte[1081344];
			_Simulation = simulation;
			string dir = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86);
			using (FileStream fs = File.OpenRead(dir + @"\Agilent\BasebandStudio\RuntimeServices\SimulationFlashImage.bin"))
			{
				fs.Read(_Flash, 0, _Flash.Length);
			}

			// Wraps this session, so it must come after the buffer is loaded.
			N5101AFlash flash = new N5101AFlash(new RemoteMercurySessionAdapter(this));
			flash.UtilityArea.Name = simulation.Name;
		}
		
		/// <summary>
		/// Does nothing, since there is no device connection. The buffer and model are ready once
		/// construction finishes.
		/// </summary>
		public override void Open()
		{
		}
		
		public override void Close()
		{
		}
		
		public override void ReadFlash(uint flashOffsetInBytes, uint numBytesToRead, [In, Out] byte[] bytes, uint offset)
		{
			// bytes is marked [In, Out] as in RemoteMercurySession: a remoting server copies back only
			// the buffers its own method marks.
			// Offsets and counts are cast to int for Array.Copy, which throws before copying if a
			// range runs past either array. For example, reading 16 bytes at flash offset 256 into
			// offset 4 fills bytes[4] through bytes[19].
			Array.Copy(_Flash, (int) flashOffsetInBytes, bytes, (int) offset, (int) numBytesToRead);
		}
		
		public override void WriteFlash(uint flashOffsetInBytes, uint numBytesToWrite, byte[] bytes, uint offset)
		{
			// Copies straight into the buffer with no erase step, so any byte can be overwritten.
			Array.Copy(bytes, (int) offset, _Flash, (int) flashOffsetInBytes, (int) numBytesToWrite);
		}

		public override bool RearPanelLed
		{
			// Any nonzero register value reads as true. Writes always store exactly 1 or 0.
			get { return _Simulation.OnReadU1Register(MercuryU1Register.RearPanelLed) != 0; }
			set { _Simulation.OnWriteU1Register(MercuryU1Register.RearPanelLed, (uint) (value ? 1 : 0)); }
		}

		public override bool BoardLed
		{
			get { return (_Simulation.OnReadU1Register(MercuryU1Register.BoardLed) != 0); }
			set { _Simulation.OnWriteU1Register(MercuryU1Register.BoardLed, (uint) (value ? 1 : 0)); }
		}

		public override bool AppSignal0FromU2
		{
			get { return (_Simulation.OnReadU1Register(MercuryU1Register.AppSignal0FromU2) != 0); }
		}

		public override bool AppSignal1FromU2
		{
			get { return (_Simulation.OnReadU1Register(MercuryU1Register.AppSignal1FromU2) != 0); }
		}

		public override bool AppSignal2FromU2
		{
			get { return (_Simulation.OnReadU1Register(MercuryU1Register.AppSignal2FromU2) != 0); }
		}

		public override bool AppSignal3FromU2
		{
			get { return (_Simulation.OnReadU1Register(MercuryU1Register.AppSignal3FromU2) != 0); }
		}
		
		public override bool AppSignal0ToU2
		{
			get { return (_Simulation.OnReadU1Register(MercuryU1Register.AppSignal0ToU2) != 0); }
			set { _Simulation.OnWriteU1Register(MercuryU1Register.AppSignal0ToU2, (uint) (value ? 1 : 0)); }
		}

		public override bool AppSignal1ToU2
		{
			get { return (_Simulation.OnReadU1Register(MercuryU1Register.AppSignal1ToU2) != 0); }
			set { _Simulation.OnWriteU1Register(MercuryU1Register.AppSignal1ToU2, (uint) (value ? 1 : 0)); }
		}

		public override bool AppSignal2ToU2
		{
			get { return (_Simulation.OnReadU1Register(MercuryU1Register.AppSignal2ToU2) != 0); }
			set { _Simulation.OnWriteU1Register(MercuryU1Register.AppSignal2ToU2, (uint) (value ? 1 : 0)); }
		}

		public override bool AppSignal3ToU2
		{
			get { return (_Simulation.OnReadU1Register(MercuryU1Register.AppSignal3ToU2) != 0); }
			set { _Simulation.OnWriteU1Register(MercuryU1Register.AppSignal3ToU2, (uint) (value ? 1 : 0)); }
		}

		public override bool Failsafe
		{
			get { return (_Simulation.OnReadU1Register(MercuryU1Register.Failsafe) != 0); }
		}

		public override uint TestRegister
		{
			// Unlike the flag properties, passes the full register value through unchanged.
			get { return _Simulation.OnReadU1Register(MercuryU1Register.TestRegister); }
			set { _Simulation.OnWriteU1Register(MercuryU1Register.TestRegister, value); }
		}

		public override int LocalTemperature
		{
			// Fixed at 0 in simulation, as is RemoteTemperature.
			get { return 0; }
		}

		public override int RemoteTemperature
		{
			get { return 0; }
		}

		public override void ConfigureU2(byte[] bytes)
		{
			_Simulation.OnConfigureU2(bytes);
		}

		public override ulong ReadU2Register(ushort address)
		{
			return _Simulation.OnReadU2Register(address);
		}

		public override void WriteU2Register(ushort address, ulong value)
		{
			_Simulation.OnWriteU2Register(address, value);
		}

		public override void StreamFromU2([In, Out] byte[] buffer, int offset, int count)
		{
			_Simulation.OnStreamFromU2(buffer, offset, count);
		}

		public override void StreamToU2(byte[] buffer, int offset, int count)
		{
			_Simulation.OnStreamToU2(buffer, offset, count);
		}

		/// <summary>
		/// Polls the simulation until it reads the app signal from U2 as set. The four signals
		/// follow one another in MercuryU1Register, so 2 waits for AppSignal2FromU2.
		/// </summary>
		public override void WaitForAppSignalFromU2(int whichAppSignal)
		{
			while (_Simulation.OnReadU1Register(MercuryU1Register.AppSignal0FromU2 + whichAppSignal) == 0)
			{
				System.Threading.Thread.Sleep(1);
			}
		}

	}
}
