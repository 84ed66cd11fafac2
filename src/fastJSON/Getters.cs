/*
 * Holds a name string together with a Reflection.GenericGetter for it.
 */
namespace fastJSON
{
    internal struct Getters
    {
        public string Name;
        public Reflection.GenericGetter Getter;
    }
}
