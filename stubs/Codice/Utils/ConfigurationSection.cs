// Stand-in for Codice.Utils.ConfigurationSection of the host program's utilities assembly: the
// values of one section of a ConfigurationManager file, kept as invariant text.
using System.Collections.Generic;
using System.Globalization;

namespace Codice.Utils
{
    public class ConfigurationSection
    {
        internal Dictionary<string, string> Values { get; } = new Dictionary<string, string>();

        public int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out string value) &&
                int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result) ?
                result : defaultValue;
        }

        public void SetInt(string key, int value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public bool GetBool(string key, bool defaultValue)
        {
            return Values.TryGetValue(key, out string value) &&
                bool.TryParse(value, out bool result) ? result : defaultValue;
        }

        public void SetBool(string key, bool value)
        {
            Values[key] = value.ToString();
        }

        public double GetDouble(string key, double defaultValue)
        {
            return Values.TryGetValue(key, out string value) &&
                double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double result) ?
                result : defaultValue;
        }

        public void SetDouble(string key, double value)
        {
            Values[key] = value.ToString("R", CultureInfo.InvariantCulture);
        }
    }
}
