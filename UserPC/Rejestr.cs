/*
 * Reads, writes and appends string values of keys under HKEY_LOCAL_MACHINE through static methods;
 * Append combines Read and Save.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace UserPC
{
    class Rejestr
    {
        Rejestr() { }

        public static String Read(String path, String val)
        {
           
                RegistryKey parameterKey = Registry.LocalMachine.OpenSubKey(path);
                // A missing key throws, while a missing value instead yields null.
                if (parameterKey == null)
                {
                    throw new KeyNotFoundException(path);
                }

                string Value = (string)parameterKey.GetValue(val);
                parameterKey.Close();
                return Value;
        }

        public static void Save(String path, String key, String val)
        {

            // The key is opened writable, so this needs rights to modify that hive.
            RegistryKey parameterKey = Registry.LocalMachine.OpenSubKey(path, true);

            if (parameterKey == null)
            {
                throw new KeyNotFoundException(path);
            }

            parameterKey.SetValue(key, val);
            parameterKey.Close();
        }

        public static void Append(String path, String key, String val) {
            // A missing value reads as null, so the stored result is just val.
            Save(path, key, Read(path, key) + val);
            

        }
    }
}
