// Stands in for ILRuntime's value type binders: copy a struct's fields to and from stack slots.
using System.Collections.Generic;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Enviorment
{
    public abstract partial class ValueTypeBinder
    {
    }

    public abstract unsafe partial class ValueTypeBinder<T> : ValueTypeBinder where T : struct
    {
        public abstract void CopyValueTypeToStack(ref T ins, StackObject* ptr, IList<object> mStack);
        public abstract void AssignFromStack(ref T ins, StackObject* ptr, IList<object> mStack);
    }
}
