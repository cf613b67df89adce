/*
 * Stores and reads string settings as UTF-8 bytes under a fixed subkey of the current user's
 * registry hive, creating that subkey first if it is missing.
 */
using System;
using System.Text;
using Microsoft.Win32;

namespace LawOfficeUserInterface.Helpers
{
    public class RegistryHelper
    {
        public static readonly string HKEY_MINONIX_LAWOFFICE = @"Software\MinoNix\LawOffice";

        public static void WriteValue(String key, String value)
        {
            RegistryKey rKey = Registry.CurrentUser;

            CreateSubKey(rKey, HKEY_MINONIX_LAWOFFICE);

            
            rKey = rKey.OpenSubKey(HKEY_MINONIX_LAWOFFICE, true);
            // The string is saved as a byte array, so the registry holds it as binary data, not as
            // a string value.
            byte[] bytesToSave = System.Text.Encoding.UTF8.GetBytes(value);
            rKey.SetValue(key, bytesToSave);
            rKey.Close();
        }

        public static String ReadValue(String key)
        {
            RegistryKey rKey = Registry.CurrentUser;
            
            try
            {
                CreateSubKey(rKey, HKEY_MINONIX_LAWOFFICE);

                rKey = rKey.OpenSubKey(HKEY_MINONIX_LAWOFFICE, true);
                object valor = rKey.GetValue(key);

                // A missing value, or one stored as any type other than a byte array, yields null.
                if (valor is Byte[])
                {
                    Byte[] byte_valor = (Byte[])valor;
                    return System.Text.Encoding.UTF8.GetString(byte_valor);
                }
                else
                    return null;
            }
            finally
            {
                rKey.Close();
                rKey = null;
            }
        }

        private static void CreateSubKey(RegistryKey rKey, String key)
        {
            // CreateSubKey opens the key if it already exists, so this only makes sure it is there
            // and closes the handle.
            rKey.CreateSubKey(key).Close();
        }
    }
}
