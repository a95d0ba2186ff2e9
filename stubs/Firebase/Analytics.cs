// Stand-in for the Firebase.Analytics package: nothing is sent. Every event and user property is
// kept, in call order, in FirebaseAnalytics.Recorded.
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; private set; }
        /// <summary>A string or a long.</summary>
        public object Value { get; private set; }

        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }
    }

    /// <summary>One LogEvent or SetUserProperty call, as FirebaseAnalytics.Recorded keeps it.</summary>
    public class AnalyticsRecord
    {
        /// <summary>True for SetUserProperty, false for LogEvent.</summary>
        public bool IsUserProperty { get; private set; }
        /// <summary>The event's or the user property's name.</summary>
        public string Name { get; private set; }
        /// <summary>The user property's value; null for an event.</summary>
        public string PropertyValue { get; private set; }
        /// <summary>The event's parameters in order (empty for a user property).</summary>
        public IReadOnlyList<Parameter> Parameters { get; private set; }

        internal AnalyticsRecord(bool isUserProperty, string name, string propertyValue, Parameter[] parameters)
        {
            IsUserProperty = isUserProperty;
            Name = name;
            PropertyValue = propertyValue;
            Parameters = parameters ?? new Parameter[0];
        }
    }

    public static class FirebaseAnalytics
    {
        private static readonly List<AnalyticsRecord> recorded = new List<AnalyticsRecord>();

        /// <summary>Every event and user property, in call order.</summary>
        public static IReadOnlyList<AnalyticsRecord> Recorded
        {
            get { return recorded; }
        }

        public static void SetUserProperty(string name, string property)
        {
            recorded.Add(new AnalyticsRecord(true, name, property, null));
        }

        public static void LogEvent(string name)
        {
            recorded.Add(new AnalyticsRecord(false, name, null, null));
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            recorded.Add(new AnalyticsRecord(false, name, null, new[] { new Parameter(parameterName, parameterValue) }));
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            recorded.Add(new AnalyticsRecord(false, name, null, (Parameter[])parameters.Clone()));
        }
    }
}
