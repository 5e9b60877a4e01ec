using System;
using System.Globalization;
using Kofax.ReleaseLib;

namespace GALRANIA.Common {
    /// <summary>
    /// Writes settings into the host's custom properties, each key stored as "prefix.key"; numbers
    /// and booleans as invariant text.
    /// </summary>
    class Serializer : IDisposable {
        private readonly string m_Prefix;
        private readonly ICustomProperties2 m_Properties;

        internal Serializer(string prefix, ICustomProperties2 properties) {
            m_Prefix = prefix;
            m_Properties = properties;
        }

        internal void Write(string key, string value) {
            m_Properties[m_Prefix + "." + key] = value;
        }

        internal void Write(string key, int value) {
            Write(key, value.ToString(CultureInfo.InvariantCulture));
        }

        internal void Write(string key, bool value) {
            Write(key, value.ToString(CultureInfo.InvariantCulture));
        }

        internal void WritePath(string key, string path) {
            Write(key, path);
        }

        public void Dispose() {
        }
    }

    /// <summary>
    /// Reads what Serializer wrote; a missing or unreadable key throws.
    /// </summary>
    class Deserializer : IDisposable {
        private readonly string m_Prefix;
        private readonly ICustomProperties2 m_Properties;

        internal Deserializer(string prefix, ICustomProperties2 properties) {
            m_Prefix = prefix;
            m_Properties = properties;
        }

        internal string ReadString(string key) {
            return m_Properties[m_Prefix + "." + key];
        }

        internal int ReadInt32(string key) {
            return int.Parse(ReadString(key), CultureInfo.InvariantCulture);
        }

        internal bool ReadBoolean(string key) {
            return bool.Parse(ReadString(key));
        }

        /// <summary>
        /// Expands environment variables in the stored path, e.g. "%TEMP%\ard".
        /// </summary>
        internal string ReadPath(string key) {
            return Environment.ExpandEnvironmentVariables(ReadString(key));
        }

        public void Dispose() {
        }
    }
}
