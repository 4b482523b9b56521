/*
 * Pairs a display name with a value of type T.
 */
namespace Common.Models
{
    public class NameValueEntry<T>
    {
        public string Name { get; set; }

        public T Value { get; set; }
    }
}
