// Stand-in for the Shuttle.Core.Infrastructure package, which no registry reached here serves:
// only the guards and the exception that the auditing parts call.
using System;

namespace Shuttle.Core.Infrastructure
{
    public static class Guard
    {
        public static void AgainstNull(object value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        public static void AgainstNullOrEmptyString(string value, string name)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException(string.Format("'{0}' may not be null or empty.", name), name);
            }
        }

        /// <summary>
        /// Throws a TException carrying the message when the condition holds; the exception type
        /// must have a constructor that takes the message.
        /// </summary>
        public static void Against<TException>(bool condition, string message) where TException : Exception
        {
            if (condition)
            {
                throw (TException)Activator.CreateInstance(typeof(TException), message);
            }
        }
    }

    public class InvariantException : Exception
    {
        public InvariantException(string message)
            : base(message)
        {
        }
    }
}
