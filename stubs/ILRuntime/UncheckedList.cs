// Stands in for ILRuntime.Other.UncheckedList<T>, the generated code's managed stack list.
using System.Collections.Generic;

namespace ILRuntime.Other
{
    public partial class UncheckedList<T> : List<T>
    {
    }
}
