// Stands in for ILRuntime's stack slot: a value, or an index into the managed stack for objects.
using System.Collections.Generic;

namespace ILRuntime.Runtime.Stack
{
    public enum ObjectTypes
    {
        Null,
        Integer,
        Object,
    }

    public struct StackObject
    {
        public ObjectTypes ObjectType;
        public int Value;

        public static unsafe object ToObject(StackObject* esp, ILRuntime.Runtime.Enviorment.AppDomain appdomain, IList<object> mStack)
        {
            switch (esp->ObjectType)
            {
                case ObjectTypes.Integer:
                    return esp->Value;
                case ObjectTypes.Object:
                    return mStack[esp->Value];
                default:
                    return null;
            }
        }
    }
}
