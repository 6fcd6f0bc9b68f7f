using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using CalvoMex.Debugging;
using CalvoMex.Utils;

namespace CalvoMex.Data
{
    /// <summary>
    /// Each instance maps to one .data file of name=value lines. Every change rewrites the whole
    /// file.
    /// </summary>
    public class Settings
    {
        private string _settingsFilePath;

        private readonly List<Setting> _savedSettings = new List<Setting>();
        public ReadOnlyCollection<Setting> AllSettings => new ReadOnlyCollection<Setting>(_savedSettings);

        /// <summary>
        /// Resolves to CommonDocuments\CalvoMex\&lt;assembly name&gt;\. The trailing backslash lets
        /// callers append "Logging\\" by plain concatenation.
        /// </summary>
        private static readonly string baseFilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "CalvoMex",
            AssemblyNameParser.GetAssemblyName()) + @"\";

        public static string BaseFilePath
        {
            get
            {
                // The folder is created on every read, so callers can write to the path straight
                // away.
                Directory.CreateDirectory(baseFilePath);
                return baseFilePath;
            }
        }

        public static string CalvoMexBaseFilePath
        {
            get
            {
                // Unlike BaseFilePath, this path has no trailing separator.
                string folderPath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "CalvoMex");
                Directory.CreateDirectory(folderPath);
                return folderPath;
            }
        }

        public Settings(List<string> subFolders, string fileName = "settings")
        {
            // subFolders {"A","B"} gives <base>A\B\settings.data; an empty list gives
            // <base>settings.data. Only BaseFilePath is created, so the subfolders must already
            // exist.
            _settingsFilePath = System.IO.Path.Combine(BaseFilePath, System.IO.Path.Combine(subFolders.ToArray()), fileName + ".data");
            Console.WriteLine($"Opening Settings File: {_settingsFilePath}");
            if (!Directory.Exists(BaseFilePath))
            {
                Directory.CreateDirectory(BaseFilePath);
            }

            if (!File.Exists(_settingsFilePath))
            {
                Console.WriteLine("File Does Not Exist.");
                // A missing file is created empty, and the instance starts with no settings.
                File.AppendAllText(_settingsFilePath, "");
            }
            else
            {
                List<string> lines = File.ReadAllLines(_settingsFilePath).ToList();
                lines.ForEach(line =>
                {
                    try
                    {
                        // Splits at the first '=', so "a=b=c" gives name "a" and value "b=c". A
                        // line with no '=' makes Substring throw; the line is reported and
                        // skipped. Duplicate names are all kept.
                        string name = line.Substring(0, line.IndexOf("=", System.StringComparison.Ordinal));
                        string value = line.Substring(line.IndexOf("=", System.StringComparison.Ordinal) + 1);
                        _savedSettings.Add(new Setting(name, value));
                    }
                    catch
                    {
                        Console.WriteLine($"Line '{line}' is not valid");
                    }
                });
            }
        }

        public void UpdateSettingsPath(string newFileName)
        {
            // Subfolders are dropped and nothing is re-read. The settings in memory go to the new
            // file on the next save.
            _settingsFilePath = Path.Combine(BaseFilePath, newFileName + ".data");
        }

        public void SaveSettings()
        {
            try
            {
                if (File.Exists(_settingsFilePath))
                {
                    try
                    {
                        // The old file is deleted first; the write below replaces its content all the
                        // same, so a file that could not be deleted does not get its settings twice.
                        File.Delete(_settingsFilePath);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Failed to save {0}{1}{2}", _settingsFilePath, Environment.NewLine, ex);
                    }
                }
                // A null Value is written as "name=".
                File.WriteAllLines(_settingsFilePath, _savedSettings.Select(s => s.Name + "=" + s.Value));
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to save {0}{1}{2}", _settingsFilePath, Environment.NewLine, ex);
            }
        }

        /// <summary>
        /// Returns the value of a saved setting.
        /// If not saved, the return value is the default given as a parameter.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="settingName">The name of the key in the key value pair.</param>
        /// <param name="defaultVal">The default return when the setting has not been set.</param>
        /// <returns>The value of the saved item or the default if it is not found.</returns>
        public T GetSetting<T>(string settingName, T defaultVal)
        {
            //This looks for the setting.
            // A name that occurs twice, for example from duplicate lines in the file, gives the
            // first one's value.
            Setting s = _savedSettings.FirstOrDefault(k => k.Name == settingName);
            TypeConverter conv = TypeDescriptor.GetConverter(typeof(T));

            // If the setting is not found, the setting gets set to the default.
            if (s?.Name != settingName)
            {
                // A missing setting stores defaultVal.ToString() and saves at once, so defaultVal
                // must not be null.
                string sVal = defaultVal.ToString();
                _savedSettings.Add(new Setting(settingName, sVal));
                SaveSettings();
                return defaultVal;
            }

            // Convert.ChangeType is not used here because it doesn't work with strings. Bools also have some issues with it.
            // conv.ConvertFrom(s.Value) converts from string to the type of the default value.
            if (typeof(T) == typeof(string))
            {
                // Strings come back exactly as stored, including an empty value.
                return (T)conv.ConvertFrom(s.Value);
            }

            if (typeof(T) == typeof(int))
            {
                int iVal;
                // A stored value that fails TryParse falls through to defaultVal, and the file
                // keeps the bad value.
                if (int.TryParse(s.Value, out iVal))
                {
                    return (T)conv.ConvertFrom(s.Value);
                }
            }
            else if (typeof(T) == typeof(double))
            {
                double dVal;
                if (double.TryParse(s.Value, out dVal))
                {
                    return (T)conv.ConvertFrom(s.Value);
                }
            }
            else if (typeof(T) == typeof(bool))
            {
                bool bVal;
                if (Boolean.TryParse(s.Value, out bVal))
                {
                    return (T)conv.ConvertFrom(s.Value);
                }
            }
            else
            {
                // Any other T logs an error and returns defaultVal without touching the stored
                // value.
                Logger.Log($"Unsupported ezKeyType:{typeof(T)}", LogType.Error, new ArgumentException());
            }

            return defaultVal;
        }

        /// <summary>
        /// Returns the value of a list of settings that are saved by commas.
        /// If not saved, the return value is the default given as a parameter.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="settingName">The name of the key in the key value pair.</param>
        /// <param name="defaultVal">The default return when the setting has not been set.</param>
        /// <returns>The value of the saved item or the default if it is not found.</returns>
        public List<T> GetSettingList<T>(string settingName, List<T> defaultVal)
        {
            //Preliminary error checking.
            if (String.IsNullOrEmpty(settingName)) throw new ArgumentException("settingName can't be " + settingName);
            if (defaultVal == null) throw new ArgumentNullException("defaultVal can't be null");

            // This looks for the setting.
            Setting s = _savedSettings.FirstOrDefault(k => k.Name == settingName);

            // If the setting is not found, the setting gets set to the default.
            if (s == null || s.Name != settingName)
            {
                // The default is stored comma-joined, so {1,2,3} becomes "1,2,3". An item that
                // contains a comma splits apart when read back.
                _savedSettings.Add(new Setting(settingName, string.Join(",", defaultVal)));
                SaveSettings();
                return defaultVal;
            }

            // We can't set items without a value. This is boring.
            if (s.Value == "")
                return defaultVal;

            // We need to get the type of items in the collection.
            // This function should not be used with a list that has no initial values.
            Type itemType = defaultVal.GetType().GetGenericArguments()[0];

            // These IF statements check for primitive types.
            // If the type is a "primitive" type, we avoid the added work of extracting attributes.
            if (itemType == typeof(string))
            {
                // Cast<T> works here only because T is string.
                return s.Value.Split(',').Cast<T>().ToList();
            }

            if (itemType == typeof(bool))
            {
                // A malformed item throws FormatException instead of falling back to defaultVal;
                // the same holds for double and int below.
                return s.Value.Split(',').Select(bool.Parse).Cast<T>().ToList();
            }

            if (itemType == typeof(double))
            {
                return s.Value.Split(',').Select(double.Parse).Cast<T>().ToList();
            }

            if (itemType == typeof(int))
            {
                return s.Value.Split(',').Select(int.Parse).Cast<T>().ToList();
            }

            // If we get here, the type is not just a primitive type.
            if (itemType.IsDefined(typeof(SavedSettingAttribute), false))
            {
                List<T> returnVal = new List<T>();
                var properties = itemType.GetProperties();
                foreach (var propertyInfo in properties)
                {
                    if (propertyInfo.IsDefined(typeof(SavedSettingAttribute), false))
                    {
                    }
                }
            }

            //Since the type is not just a primitive type with a class instead, the setting could not be parsed, and the default value is returned.
            return defaultVal;
        }

        /// <summary>
        /// Sets a value with a setting specified by the name and the value.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="settingName">The name of the key in the key value pair.</param>
        /// <param name="value">The value to be saved.</param>
        public void SetSetting<T>(string settingName, T value)
        {
            // Preliminary error checking.
            if (String.IsNullOrEmpty(settingName))
                throw new ArgumentException("settingName can't be " + settingName);
            // Values are stored through ToString(), so T must round-trip through its string form
            // for GetSetting to read it back.
            if (value == null)
                throw new ArgumentNullException("value can't be null");

            // If the value was already saved, the setting gets updated.
            if (_savedSettings.Any(k => k.Name == settingName))
            {
                // A name that occurs more than once has its first setting updated, the one
                // GetSetting reads.
                _savedSettings.First(k => k.Name == settingName).Value = value.ToString();
            }
            else
            {
                // Create a new setting and add it to the saved settings.
                _savedSettings.Add(new Setting(settingName, value.ToString()));
            }
            // Each call rewrites the whole file.
            SaveSettings();
        }

        /// <summary>
        /// Sets a list of values with a setting specified by the name and the value.
        /// The list is saved to the value with comma seperators.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="settingName">The name of the key in the key value pair.</param>
        /// <param name="value">The value to be saved.</param>
        public void SetSettingList<T>(string settingName, List<T> value)
        {
            // Preliminary error checking.
            if (String.IsNullOrEmpty(settingName)) throw new ArgumentException("settingName can't be " + settingName);
            if (value == null) throw new ArgumentNullException("value can't be null");
            Type itemType = value.GetType().GetGenericArguments()[0];

            // If the setting is already saved, it will be updated.
            if (_savedSettings.Any(k => k.Name == settingName))
            {
                // If the item type has a saved class, save the class 
                if (itemType.IsDefined(typeof(SavedSettingAttribute), false))
                {
                    string setting = "";
                    foreach (T item in value)
                    {
                        foreach (
                            var propertyInfo in
                                itemType.GetProperties())
                        {
                            if (propertyInfo.IsDefined(typeof(SavedSettingAttribute), false))
                            {
                                setting += $"{propertyInfo.Name}>{propertyInfo.GetValue(item)},";
                            }
                        }
                    }
                    _savedSettings.First(k => k.Name == settingName).Value = setting;
                }
                // If not, just do a regular string join.
                else
                {
                    // Stored as comma-joined ToString() values, the same format GetSettingList
                    // reads.
                    _savedSettings.First(k => k.Name == settingName).Value = string.Join(",", value);
                }
            }
            else
            {
                _savedSettings.Add(new Setting(settingName, string.Join(",", value)));
            }
            // Each call rewrites the whole file.
            SaveSettings();
        }
    }
}
