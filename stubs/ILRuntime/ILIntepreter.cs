// Stands in for ILRuntime's interpreter as the bindings see it: its app domain and the stack helpers (no IL is interpreted).
using System.Collections.Generic;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Intepreter
{
    public unsafe partial class ILIntepreter
    {
        public ILIntepreter(ILRuntime.Runtime.Enviorment.AppDomain domain)
        {
            AppDomain = domain;
        }

        public ILRuntime.Runtime.Enviorment.AppDomain AppDomain { get; private set; }

        public static StackObject* Minus(StackObject* a, int b)
        {
            return a - b;
        }

        /// <summary>Writes obj into the slot esp (objects go to the managed stack) and returns the next slot.</summary>
        public static StackObject* PushObject(StackObject* esp, IList<object> mStack, object obj, bool isBox = false)
        {
            if (obj == null)
            {
                esp->ObjectType = ObjectTypes.Null;
                esp->Value = -1;
            }
            else
            {
                esp->ObjectType = ObjectTypes.Object;
                esp->Value = mStack.Count;
                mStack.Add(obj);
            }
            return esp + 1;
        }

        /// <summary>A slot here always holds its value itself, never a reference to another slot.</summary>
        public static StackObject* GetObjectAndResolveReference(StackObject* esp)
        {
            return esp;
        }

        public void Free(StackObject* esp)
        {
            esp->ObjectType = ObjectTypes.Null;
            esp->Value = -1;
        }
    }
}
