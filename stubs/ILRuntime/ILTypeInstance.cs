// Stands in for ILRuntime's script object: here it holds the script type's own CLR object.
using ILRuntime.CLR.TypeSystem;

namespace ILRuntime.Runtime.Intepreter
{
    public partial class ILTypeInstance
    {
        public ILTypeInstance(ILType type, object clrInstance)
        {
            Type = type;
            CLRInstance = clrInstance;
        }

        public ILType Type { get; private set; }
        public object CLRInstance { get; private set; }
    }
}
