/*
 * Keeps the list of explorer types that card discovery asks, under one LocalMachine registry key,
 * so that it outlives the process: RegisterExplorers and DeregisterExplorers change it, and
 * discovery in every other program reads it. Each registered type is one value, named by the
 * type's full name and holding its assembly-qualified name.
 */
using System;
using System.Collections;
using Microsoft.Win32;

namespace Agilent.BasebandStudio.N5101A.Runtime
{
    public class N5101AExplorerServices
    {
        private const string _KeyName = "SOFTWARE\\Agilent\\Baseband Studio\\N5101A\\Explorers";

        public static void Register(Type explorerType)
        {
            RegistryKey key = Registry.LocalMachine.CreateSubKey(_KeyName);
            try
            {
                key.SetValue(explorerType.FullName, explorerType.AssemblyQualifiedName);
            }
            finally
            {
                key.Close();
            }
        }

        /// <summary>
        /// Nothing registered is not an error.
        /// </summary>
        public static void UnregisterAll()
        {
            Registry.LocalMachine.DeleteSubKeyTree(_KeyName, false);
        }

        public static Type[] GetRegisteredTypes()
        {
            ArrayList types = new ArrayList();
            RegistryKey key = Registry.LocalMachine.OpenSubKey(_KeyName);
            if (key != null)
            {
                try
                {
                    foreach (string name in key.GetValueNames())
                    {
                        types.Add(Type.GetType((string)key.GetValue(name), true));
                    }
                }
                finally
                {
                    key.Close();
                }
            }
            return (Type[])types.ToArray(typeof(Type));
        }
    }
}
