/*
 * Publishes sessions through .NET Remoting and records each one under one LocalMachine registry
 * key, with a subkey per session name, so any process on the machine can find it. RegisterSession
 * claims a free local TCP port, marshals the session under a fixed path plus the name, writes a
 * SessionInfo to the registry, and remembers the channel and session in a table for this process.
 * UnregisterSession undoes those steps. DiscoverSessions and GetSessionInfo only read the
 * registry, and GetSession turns a name into a usable session object.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using Microsoft.Win32;

namespace Agilent.BasebandStudio.N5101A.Remote
{
    public class RemoteMercuryServices
    {
        /// <summary>
        /// Each field is stored as a registry value whose name is the field's label with spaces,
        /// such as "Object URL".
        /// </summary>
        public struct SessionInfo
        {
            public string AssemblyLocation;
            public string TypeGuid;
            public string TypeName;
            public string ObjectUrl;
            public string Description;
        }

        //===============================================================================
        // Get and set session info
        //===============================================================================

        public static SessionInfo GetSessionInfo(string name)
        {
            // OpenSubKey opens the key read-only and returns null when no session of that name is
            // registered. That case is reported as an ApplicationException.
            RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Agilent\\Baseband Studio\\N5101A\\Remote Sessions 2\\2.0.5\\" + name);

            if (key == null)
            {
                throw new ApplicationException("Remote session does not exist");
            }

            SessionInfo result;

            try
            {
                // GetValue yields null for a missing value, and the cast keeps it null. The
                // finally block closes the key even if a cast fails on a non-string value.
                result.AssemblyLocation = (string)key.GetValue("Assembly Location");
                result.TypeGuid = (string)key.GetValue("Type GUID");
                result.TypeName = (string)key.GetValue("Type Name");
                result.ObjectUrl = (string)key.GetValue("Object URL");
                result.Description = (string)key.GetValue("Description");
            }
            finally
            {
                key.Close();
            }

            return result;
        }

        private static void SetSessionInfo(string name, SessionInfo sessionInfo)
        {
            // CreateSubKey opens the key for writing, creating it and any missing parent keys.
            // Registering the same name again overwrites the stored values.
            RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Agilent\\Baseband Studio\\N5101A\\Remote Sessions 2\\2.0.5\\" + name);

            if (key == null)
            {
                throw new ApplicationException("Unable to write session info to registry");
            }

            try
            {
                key.SetValue("Assembly Location", sessionInfo.AssemblyLocation);
                key.SetValue("Type GUID", sessionInfo.TypeGuid);
                key.SetValue("Type Name", sessionInfo.TypeName);
                key.SetValue("Object URL", sessionInfo.ObjectUrl);
                key.SetValue("Description", sessionInfo.Description);
            }
            finally
            {
                key.Close();
            }
        }

        //===============================================================================
        // Methods to register and unregister a session
        //===============================================================================

        private static Hashtable _SessionsRegisteredInThisProcess = new Hashtable();

        /// <summary>
        /// The order matters: publish the object first, then advertise it in the registry, then
        /// record it for UnregisterSession. This way a registry entry never points at an object
        /// that has not been marshaled.
        /// </summary>
        public static void RegisterSession(RemoteMercurySession session, string name, string description)
        {
            //
            // Setup the .NET remoting stuff
            //

            int portNumber;
            TcpServerChannel channel = null;

            // Tries ports 10000 to 10999 in turn, moving on when creating or registering a channel
            // throws, for example because the port is in use. If 10000 and 10001 are taken, the
            // loop breaks at 10002, and portNumber keeps that value for the URL. A channel that
            // listens but could not be registered stops listening, so channel stays null unless a
            // port was had. rejectRemoteRequests limits the channel to connections from this
            // machine, and the channel is named after its port, so each session of this process
            // registers a channel of its own.
            for (portNumber = 10000; portNumber < 11000; portNumber++)
            {
                try
                {
                    IDictionary channelProperties = new Hashtable();
                    channelProperties["name"] = "tcp" + portNumber.ToString();
                    channelProperties["port"] = portNumber;
                    channelProperties["rejectRemoteRequests"] = true;
                    channel = new TcpServerChannel(channelProperties, null);
                    ChannelServices.RegisterChannel(channel);
                }
                catch 
                {
                    if (channel != null)
                    {
                        channel.StopListening(null);
                        channel = null;
                    }
                    continue;
                }
                break;
            }

            if (channel == null)
            {
                throw new RemotingException();
            }

            // The object URI mirrors the registry path, using slashes, with the session name
            // appended.
            string objName = "Agilent/Baseband Studio/N5101A/Remote Sessions 2/2.0.5/" + name;

            RemotingServices.Marshal(session, objName);

            //
            // Update the registry
            //

            SessionInfo sessionInfo;
            sessionInfo.AssemblyLocation = session.GetType().Assembly.Location;
            sessionInfo.TypeGuid = session.GetType().GUID.ToString();
            sessionInfo.TypeName = session.GetType().FullName;
            sessionInfo.ObjectUrl = "tcp://localhost:" + portNumber.ToString() + "/" + objName;
            sessionInfo.Description = description;
            SetSessionInfo(name, sessionInfo);

            //
            // Keep state about this session so that it can be unregistered easily
            //

            _SessionsRegisteredInThisProcess.Add(name, new object[] { channel, session });
        }

        /// <summary>
        /// Removes the registry entry first, then finds this process's channel and session by name,
        /// disconnects the object, unregisters the channel and forgets the name. DeleteSubKeyTree
        /// throws if the key is already gone.
        /// </summary>
        public static void UnregisterSession(string name)
        {
            //
            // Update the registry
            //

            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\Agilent\\Baseband Studio\\N5101A\\Remote Sessions 2\\2.0.5\\" + name);

            //
            // Retrieve the session and channel corresponding to the name
            //

            object[] sessionState = (object[])_SessionsRegisteredInThisProcess[name];
            // Slot 0 holds the channel and slot 1 the session, in the order RegisterSession stored
            // them.
            TcpServerChannel channel = (TcpServerChannel)sessionState[0];
            RemoteMercurySession session = (RemoteMercurySession)sessionState[1];

            //
            // Tear down the .NET remoting stuff
            //

            RemotingServices.Disconnect(session);
            // Disconnecting first stops the object from serving calls before its channel is
            // removed.
            ChannelServices.UnregisterChannel(channel);

            //
            // Remove the session from the hashtable so that the correct channel will be
            // unregistered later    
            //

            _SessionsRegisteredInThisProcess.Remove(name);
        }

        //
        // Enumeration of sessions defined in registry that are available on this machine
        //
        
        public static string[] DiscoverSessions()
        {
            // If the parent key does not exist, nothing was ever registered, and the result is an
            // empty array. Registry entries outlive the publishing process unless
            // UnregisterSession ran, so a listed name is not always reachable.
            RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Agilent\\Baseband Studio\\N5101A\\Remote Sessions 2\\2.0.5");

            if (key == null)
            {
                return new string[0];
            }

            try
            {
                return key.GetSubKeyNames();
            }
            finally
            {
                key.Close();
            }
        }

        //
        // Create a connection to the registered object
        //

        public static RemoteMercurySession GetSession(string name)
        {
            // A name registered by this process returns the real object directly, with no remoting
            // round trip. Otherwise the assembly recorded in the registry is loaded to obtain the
            // type, and RemotingServices.Connect builds a proxy for the stored URL. Any failure to
            // reach the server shows up on the first call, not here.
            RemoteMercurySession result;

            if (_SessionsRegisteredInThisProcess.Contains(name))
            {
                result = (RemoteMercurySession)((object[])_SessionsRegisteredInThisProcess[name])[1];
            }
            else
            {
                SessionInfo sessionInfo = GetSessionInfo(name);

                Assembly assembly = Assembly.LoadFrom(sessionInfo.AssemblyLocation);
                Type objType = assembly.GetType(sessionInfo.TypeName);
                result = (RemoteMercurySession)RemotingServices.Connect(objType, sessionInfo.ObjectUrl);
            }

            return result;
        }
    }
}
