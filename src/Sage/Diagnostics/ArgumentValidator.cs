/*
 * Static guard checks that throw the standard argument exceptions, each setting ParamName to the
 * argument name and giving a message that names the argument and the calling class.
 */
using System;
namespace Sage.Diagnostics
{
    /// <summary>
    /// Checks arguments and throws the matching exception, naming the argument and the class.
    /// </summary>
    public static class ArgumentValidator
    {
        public static void ValidateNonNullReference(object value, string name, string className)
        {
            if (value == null)
                throw new ArgumentNullException(name, string.Format("{0} may not be null in {1}.", name, className));
        }

        public static void ValidateNonEmptyString(string value, string name, string className)
        {
            // Runs first so that a null string raises ArgumentNullException rather than failing on
            // Length.
            ValidateNonNullReference(value, name, className);
            if (value.Length == 0)
                throw new ArgumentException(string.Format("{0} may not be empty in {1}.", name, className), name);
        }

        public static void ValidateMinIntegerValue(int value, string name, string className, int minimum)
        {
            // A value equal to the minimum passes; only smaller values throw, and the rejected
            // value is carried in the exception.
            if (value < minimum)
                throw new ArgumentOutOfRangeException(name, value,
                    string.Format("{0} may not be less than {1} in {2}.", name, minimum, className));
        }
    }
}
