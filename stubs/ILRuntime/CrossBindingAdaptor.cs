// Stands in for ILRuntime's cross-binding adaptor base and the interface of its adaptor objects.
using System;
using ILRuntime.Runtime.Intepreter;

namespace ILRuntime.Runtime.Enviorment
{
    public abstract partial class CrossBindingAdaptor
    {
        public abstract Type BaseCLRType { get; }
        public virtual Type[] BaseCLRTypes { get { return null; } }
        public abstract Type AdaptorType { get; }
        public abstract object CreateCLRInstance(AppDomain appdomain, ILTypeInstance instance);
    }

    public interface CrossBindingAdaptorType
    {
        ILTypeInstance ILInstance { get; }
    }
}
