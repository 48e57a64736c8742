// Stands in for JsonFx's JsonReader (JsonFx.Json): keeps the default type that JSON objects are read into.
using System;

namespace JsonFx.Json
{
    public partial class JsonReader
    {
        public static Type DefaultObjectType { get; private set; }

        public static void RegisterDefaultObjectType<T>()
        {
            DefaultObjectType = typeof(T);
        }
    }
}
