// Stands in for ILRuntime's type system: a script type (ILType) or a host type (CLRType) over its System.Type.
using System;
using System.Reflection;
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Enviorment;

namespace ILRuntime.CLR.TypeSystem
{
    public interface IType
    {
        Type TypeForCLR { get; }
        Type ReflectionType { get; }
        ILRuntime.Runtime.Enviorment.AppDomain AppDomain { get; }
        IMethod GetMethod(string name, int paramCount);
    }

    public partial class CLRType : IType
    {
        protected Type type;
        protected ILRuntime.Runtime.Enviorment.AppDomain appdomain;

        public CLRType(Type type, ILRuntime.Runtime.Enviorment.AppDomain appdomain)
        {
            this.type = type;
            this.appdomain = appdomain;
        }

        public Type TypeForCLR { get { return type; } }
        public Type ReflectionType { get { return type; } }
        public ILRuntime.Runtime.Enviorment.AppDomain AppDomain { get { return appdomain; } }
        public bool IsAbstract { get { return type.IsAbstract; } }

        public ValueTypeBinder ValueTypeBinder
        {
            get
            {
                ValueTypeBinder binder;
                appdomain.ValueTypeBinders.TryGetValue(type, out binder);
                return binder;
            }
        }

        /// <summary>The first method of that name and parameter count, declared here or inherited.</summary>
        public IMethod GetMethod(string name, int paramCount)
        {
            var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            for (var t = type; t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == paramCount)
                        return new CLRMethod(m);
            return null;
        }
    }

    public partial class ILType : CLRType
    {
        CLRType clrType;

        /// <summary>
        /// Here ILType derives from CLRType, so a script type passes any cast or check for CLRType;
        /// in ILRuntime the two classes only share the IType interface.
        /// </summary>
        public ILType(Type type, ILRuntime.Runtime.Enviorment.AppDomain appdomain) : base(type, appdomain)
        {
        }

        public CLRType CLRType { get { return clrType ?? (clrType = new CLRType(type, appdomain)); } }
    }
}
