using System;

namespace WelbeVel.Events
{
    /// <summary>
    /// One parameter of an event: each typed setter stores its value, and Value gives back what
    /// was stored.
    /// </summary>
    public class MetaData
    {
        public object Value { get; set; }

        public string StringType
        {
            get { return Value as string; }
            set { Value = value; }
        }

        public bool BoolType
        {
            get { return Value is bool && (bool)Value; }
            set { Value = value; }
        }

        public Enum EnumerationType
        {
            get { return Value as Enum; }
            set { Value = value; }
        }
    }
}
