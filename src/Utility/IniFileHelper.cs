/*
 * Reads and writes typed values in an INI file through the Windows profile-string functions in
 * kernel32, with the file location kept in the public Path field that either constructor sets.
 * Booleans and integers are stored as their ToString text and parsed back on read. Entries are
 * removed by passing a null key or value to the write call, and the whole file is removed by
 * deleting it.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;


namespace Utility
{
    public class IniFileHelper
    {
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string value, string filePath);
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string defaultValue, StringBuilder returnedString, int size, string filePath);

        public string Path;

        public IniFileHelper(string fileDir, string iniFileName)
        {
            // System.IO.Path is written out in full because the Path field hides the class name
            // inside this type.
            this.Path = System.IO.Path.Combine(fileDir, iniFileName);
        }

        public IniFileHelper(string iniFile)
        {
            this.Path = iniFile;
        }


        public bool ExistFile()
        {
            return File.Exists(this.Path);
        }

        public void WriteString(string section, string key, string value)
        {
            IniFileHelper.WritePrivateProfileString(section, key, value, Path);
        }

        public string ReadString(string section, string key, string defaultValue)
        {
            StringBuilder stringBuilder = new StringBuilder(2048);
            // The buffer holds 2048 characters, so a longer value comes back cut short, and a
            // missing key yields defaultValue.
            IniFileHelper.GetPrivateProfileString(section, key, defaultValue, stringBuilder, 2048, Path);
            return stringBuilder.ToString();
        }

        public void WriteBool(string section, string key, bool value)
        {
            IniFileHelper.WritePrivateProfileString(section, key, value.ToString(), Path);
        }

        public bool ReadBool(string section, string key, bool defaultValue)
        {
            // Passing an empty default lets a missing or blank key fall through to defaultValue.
            string text = this.ReadString(section, key, string.Empty).TrimEnd();
            if (text.Length > 0)
            {
                // Any value containing the letter t reads as true, so "True" from WriteBool reads
                // back true, while "False" or "1" read as false.
                return text.ToLower().IndexOf("t") >= 0;
            }
            return defaultValue;
        }

        public void WriteInteger(string section, string key, int value)
        {
            IniFileHelper.WritePrivateProfileString(section, key, value.ToString(), Path);
        }

        public int ReadInteger(string section, string key, int defaultValue)
        {
            int num = 0;
            try
            {
                // A missing key yields defaultValue, because it is passed as the text default; a
                // value that is no integer yields it too.
                num = Convert.ToInt32(this.ReadString(section, key, defaultValue.ToString()));
            }
            catch (Exception)
            {
                num = defaultValue;
            }
            return num;
        }

        public void ClearAllSection()
        {
            // File.Delete raises no error when the file is already absent.
            File.Delete(Path);
        }

        public void ClearSection(string section)
        {
            // A null key makes the API remove the section with all its keys.
            this.WriteString(section, null, null);
        }

        public void DeleteKey(string section, string key)
        {
            // A null value removes only this key.
            this.WriteString(section, key, null);
        }
    }
}
