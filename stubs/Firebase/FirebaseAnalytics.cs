// Stands in for Firebase Analytics (Firebase.Analytics): each event is written to the log as
// "[analytics] <name> key=value ...".
using System.Text;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name;
        internal readonly object value;

        public Parameter(string parameterName, string parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }
    }

    public static class FirebaseAnalytics
    {
        /// <summary>
        /// Nothing is uploaded here, unlike Firebase Analytics, which sends logged events to its
        /// servers.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            var line = new StringBuilder("[analytics] ").Append(name);
            foreach (Parameter p in parameters)
                line.Append(' ').Append(p.name).Append('=').Append(p.value);
            Debug.Log(line.ToString());
        }
    }
}
