/*
 * Defines one line-oriented session contract (connect, write a line, read a line, close, timeout)
 * with two implementations. The TCP session uses a raw socket with ASCII reader and writer
 * streams; the GPIB session wraps a VisaSession. Callers are expected to call Connect, check
 * IsConnected, and then exchange lines. WriteLine and ReadLine throw InvalidOperationException
 * when there is no connection. After Close, a TCP session can be connected again.
 */
using System;
using System.Net.Sockets;
using System.IO;
using Agilent.BasebandStudio.IOConfig.IP;
using System.Net;

namespace Agilent.BasebandStudio.IOConfig
{
	/// <summary>
	/// Summary description for InstrumentIOSession.
	/// </summary>
	public abstract class InstrumentIOSession
	{
		protected InstrumentIOSession()
		{
		}

		public abstract bool IsConnected
		{
			get;
		}

		public abstract int TimeoutInMs
		{
			get;
			set;
		}

		public abstract void Connect();
		public abstract void WriteLine( string str );
		public abstract string ReadLine();
		public abstract void Close();
	}

	public class TcpInstrumentIOSession : InstrumentIOSession
	{
		/// <summary>
		/// When built by InstrumentIO.Create, this holds a host name or dotted address, not a full
		/// VISA name.
		/// </summary>
		private string _HostName = "";
		private int _Port = 0;
		private bool _IsConnected = false;

		private TcpClient _TcpClient = null;
		private StreamWriter _ScpiOut = null;
		private StreamReader _ScpiIn = null;

		public TcpInstrumentIOSession( string hostName, int port )
		{
			_HostName = hostName;
			_Port = port;
		}

		public override bool IsConnected
		{
			get
			{
				return _IsConnected;
			}
		}

		/// <summary>
		/// Reports -1 before the first Connect. A value set before Connect is dropped, because the
		/// client is still null and Connect creates a new one, so set the timeout after connecting.
		/// </summary>
		public override int TimeoutInMs
		{
			get
			{
				if( _TcpClient == null )
				{
					return -1;
				}
				else
				{
					return _TcpClient.ReceiveTimeout;
				}
			}
			set
			{
				if( _TcpClient != null )
				{
					_TcpClient.ReceiveTimeout = value;
					_TcpClient.SendTimeout = value;
				}
			}
		}

		public override void Connect()
		{
			// Once connected, repeated Connect calls return without doing anything.
			if( _IsConnected )
			{
				return;
			}

			// An unreachable host returns without an exception; the caller only sees IsConnected
			// stay false.
			bool pingResponse = IPUtilities.Ping(_HostName);
			if( pingResponse == false )
			{
				return;
			}

			IPAddress ipAddress = null;

			try
			{
				// IPAddress.Parse throws on host names, and the catch turns that into the
				// name-based Connect below.
				ipAddress = IPAddress.Parse(_HostName);
			}
			catch
			{
				ipAddress = null;
			}

			try
			{
				_TcpClient = new TcpClient();

				if( ipAddress != null )
				{
					_TcpClient.Connect(ipAddress, _Port);
				}
				else
				{
					_TcpClient.Connect(_HostName, _Port);
				}

				// The reader and the writer wrap the same network stream. AutoFlush sends each
				// WriteLine at once, ended by the platform newline.
				_ScpiOut = new StreamWriter(_TcpClient.GetStream(), System.Text.Encoding.ASCII);
				_ScpiIn = new StreamReader(_TcpClient.GetStream(), System.Text.Encoding.ASCII);
				_ScpiOut.AutoFlush = true;

				_IsConnected = true;
			}
			catch
			{
				// Any failure while connecting or building the streams is swallowed here, and
				// Close releases whatever was already created.
				_IsConnected = false;
				Close();
			}
		}

		public override void WriteLine( string str )
		{
			if( _IsConnected )
			{
				_ScpiOut.WriteLine(str);
			}
			else
			{
				throw new InvalidOperationException("An I/O error occurred while attempting to write to TCP/IP connection " + _HostName);
			}
		}

		public override string ReadLine()
		{
			if( _IsConnected )
			{
				// Blocks until a newline arrives or the receive timeout passes. Returns null once
				// the instrument closes the stream.
				return _ScpiIn.ReadLine();
			}
			else
			{
				throw new InvalidOperationException("An I/O error occurred while attempting to read from TCP/IP connection " + _HostName);
			}
		}

		public override void Close()
		{
			// The fields are not cleared, so a later Connect replaces them with new objects.
			if( _ScpiIn != null )
			{
				_ScpiIn.Close();
			}

			if( _ScpiOut != null )
			{
				_ScpiOut.Close();
			}

			if( _TcpClient != null )
			{
				_TcpClient.Close();
			}

			_IsConnected = false;
		}
	}

	class GpibInstrumentIOSession : InstrumentIOSession
	{
		private string _VisaResourceName = "";
		private VisaSession _VisaSession = null;

		public GpibInstrumentIOSession( string visaResourceName )
		{
			_VisaResourceName = visaResourceName;
			// The VISA session is created here but not opened until Connect.
			_VisaSession = new VisaSession( visaResourceName );
		}

		public override bool IsConnected
		{
			get
			{
				// Connection state is taken straight from whether the VISA session is open.
				if( _VisaSession == null )
				{
					return false;
				}
				else
				{
					return _VisaSession.IsOpen;
				}
			}
		}

		public override int TimeoutInMs
		{
			get
			{
				if( _VisaSession == null )
				{
					return -1;
				}
				else
				{
					return (int)_VisaSession.Timeout;
				}
			}
			set
			{
				if( _VisaSession != null )
				{
					_VisaSession.Timeout = (UInt32)value;
				}
			}
		}

		public override void Connect()
		{
			// Opens only a session that is not already open, so repeated Connect calls are
			// harmless.
			if( _VisaSession != null && IsConnected == false )
			{
				_VisaSession.Open();
			}
		}

		public override void WriteLine( string str )
		{
			if( _VisaSession != null && IsConnected == true )
			{
				_VisaSession.Write(str);
			}
			else
			{
				throw new InvalidOperationException("An I/O error occurred while attempting to write to GPIB connection " + _VisaResourceName);
			}
		}

		public override string ReadLine()
		{
			if( _VisaSession != null && IsConnected == true )
			{
				return _VisaSession.Read();
			}
			else
			{
				throw new InvalidOperationException("An I/O error occurred while attempting to read from GPIB connection " + _VisaResourceName);
			}
		}

		public override void Close()
		{
			if( _VisaSession != null )
			{
				_VisaSession.Close();
			}
		}
	}
}
