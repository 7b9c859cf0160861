/*
 * Keeps the registered addresses where every program on the machine finds them, in the registry
 * like the published card sessions: one LocalMachine key per address type, holding one value per
 * address, named by the address's text and holding the serialized address in base 64. IO Config
 * registers a card-and-source pair here, and the explorers of another program read it back.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Win32;

namespace Agilent.BasebandStudio
{
    public class DiscoveryManager
    {
        private const string _KeyName = "SOFTWARE\\Agilent\\Baseband Studio\\Discovery\\";

        public static void RegisterAddress(Address address)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            formatter.Serialize(stream, address);

            RegistryKey key = Registry.LocalMachine.CreateSubKey(_KeyName + address.GetType().FullName);
            try
            {
                key.SetValue(address.Text, Convert.ToBase64String(stream.ToArray()));
            }
            finally
            {
                key.Close();
            }
        }

        /// <summary>
        /// An address that is not registered is ignored.
        /// </summary>
        public static void DeregisterAddress(Address address)
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(_KeyName + address.GetType().FullName, true);
            if (key != null)
            {
                try
                {
                    key.DeleteValue(address.Text, false);
                }
                finally
                {
                    key.Close();
                }
            }
        }

        public static bool IsRegistered(Address address)
        {
            foreach (Address registered in GetAddressList(address.GetType()))
            {
                if (registered.Equals(address))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The addresses registered with exactly this type; none when nothing was registered.
        /// </summary>
        public static AddressList GetAddressList(Type addressType)
        {
            AddressList list = new AddressList();
            RegistryKey key = Registry.LocalMachine.OpenSubKey(_KeyName + addressType.FullName);
            if (key == null)
            {
                return list;
            }

            try
            {
                BinaryFormatter formatter = new BinaryFormatter();
                foreach (string name in key.GetValueNames())
                {
                    byte[] bytes = Convert.FromBase64String((string)key.GetValue(name));
                    list.Add((Address)formatter.Deserialize(new MemoryStream(bytes)));
                }
            }
            finally
            {
                key.Close();
            }
            return list;
        }
    }
}
