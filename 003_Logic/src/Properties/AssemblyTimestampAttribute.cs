/*
 * Declares an assembly-level attribute that holds a timestamp string, which is empty when the
 * attribute is constructed without arguments.
 */
namespace System.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly)]
    internal class AssemblyTimestampAttribute : Attribute
    {
        public AssemblyTimestampAttribute()
            : this(string.Empty)
        { }

        public AssemblyTimestampAttribute(string timestamp)
        {
            Timestamp = timestamp;
        }

        public string Timestamp { get; }
    }
}
