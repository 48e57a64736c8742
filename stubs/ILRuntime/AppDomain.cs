// Stands in for ILRuntime's AppDomain: runs the script assembly through System.Reflection and keeps what is registered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ILRuntime.CLR.Method;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.Mono.Cecil.Pdb;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Enviorment
{
    public unsafe delegate StackObject* CLRRedirectionDelegate(ILIntepreter intp, StackObject* esp, IList<object> mStack, CLRMethod method, bool isNewObj);
    public delegate object CLRFieldGetterDelegate(ref object target);
    public delegate void CLRFieldSetterDelegate(ref object target, object value);
    public unsafe delegate StackObject* CLRFieldBindingDelegate(ref object target, ILIntepreter intp, StackObject* esp, IList<object> mStack);
    public delegate object CLRCreateDefaultInstanceDelegate();
    public delegate object CLRCreateArrayInstanceDelegate(int size);

    public partial class AppDomain
    {
        Dictionary<string, IType> mapType = new Dictionary<string, IType>();
        Dictionary<Type, IType> clrTypes = new Dictionary<Type, IType>();
        internal Dictionary<Type, ValueTypeBinder> ValueTypeBinders = new Dictionary<Type, ValueTypeBinder>();
        Dictionary<Type, CrossBindingAdaptor> CrossBindingAdaptors = new Dictionary<Type, CrossBindingAdaptor>();
        public Dictionary<MethodBase, CLRRedirectionDelegate> RedirectMap = new Dictionary<MethodBase, CLRRedirectionDelegate>();
        public Dictionary<FieldInfo, CLRFieldGetterDelegate> FieldGetterMap = new Dictionary<FieldInfo, CLRFieldGetterDelegate>();
        Dictionary<FieldInfo, CLRFieldSetterDelegate> FieldSetterMap = new Dictionary<FieldInfo, CLRFieldSetterDelegate>();
        Dictionary<FieldInfo, KeyValuePair<CLRFieldBindingDelegate, CLRFieldBindingDelegate>> FieldBindingMap = new Dictionary<FieldInfo, KeyValuePair<CLRFieldBindingDelegate, CLRFieldBindingDelegate>>();
        Dictionary<Type, CLRCreateArrayInstanceDelegate> CreateArrayInstanceMap = new Dictionary<Type, CLRCreateArrayInstanceDelegate>();
        Dictionary<Type, CLRCreateDefaultInstanceDelegate> CreateDefaultInstanceMap = new Dictionary<Type, CLRCreateDefaultInstanceDelegate>();

        public AppDomain()
        {
            DelegateManager = new DelegateManager();
        }

        public DelegateManager DelegateManager { get; private set; }

        /// <summary>The script assembly's types, and the host types looked up, by full name.</summary>
        public Dictionary<string, IType> LoadedTypes { get { return mapType; } }

        public void LoadAssembly(Stream stream)
        {
            LoadAssembly(stream, null, null);
        }

        public void LoadAssembly(Stream stream, Stream symbol, PdbReaderProvider symbolReader)
        {
            // The symbolReader argument is never used here.
            var assembly = Assembly.Load(ReadAll(stream), symbol != null ? ReadAll(symbol) : null);
            foreach (var t in assembly.GetTypes())
                mapType[t.FullName] = new ILType(t, this);
        }

        static byte[] ReadAll(Stream stream)
        {
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            return ms.ToArray();
        }

        public IType GetType(Type t)
        {
            IType res;
            if (mapType.TryGetValue(t.FullName, out res) && res.TypeForCLR == t)
                return res;
            if (!clrTypes.TryGetValue(t, out res))
                clrTypes[t] = mapType[t.FullName] = res = new CLRType(t, this);
            return res;
        }

        /// <summary>
        /// A name that was never loaded throws KeyNotFoundException here, and a name that maps to a
        /// host CLRType throws InvalidCastException; ILRuntime returns null in both cases.
        /// </summary>
        public ILTypeInstance Instantiate(string type, object[] args = null)
        {
            var t = (ILType)mapType[type];
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions;
            return new ILTypeInstance(t, Activator.CreateInstance(t.TypeForCLR, flags, null, args, null));
        }

        public object Invoke(IMethod m, object instance, params object[] p)
        {
            var il = instance as ILTypeInstance;
            if (il != null)
                instance = il.CLRInstance;
            return m.ReflectionMethodInfo.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, p, null);
        }

        public void RegisterValueTypeBinder(Type t, ValueTypeBinder binder)
        {
            if (!ValueTypeBinders.ContainsKey(t))
                ValueTypeBinders[t] = binder;
        }

        public void RegisterCrossBindingAdaptor(CrossBindingAdaptor adaptor)
        {
            if (adaptor.BaseCLRType != null)
                CrossBindingAdaptors.Add(adaptor.BaseCLRType, adaptor);
            else
                foreach (var t in adaptor.BaseCLRTypes)
                    CrossBindingAdaptors.Add(t, adaptor);
        }

        /// <summary>A lookup that found no method gives null, which is skipped as ILRuntime does.</summary>
        public void RegisterCLRMethodRedirection(MethodBase mi, CLRRedirectionDelegate func)
        {
            if (mi != null && !RedirectMap.ContainsKey(mi))
                RedirectMap[mi] = func;
        }

        /// <summary>A null field throws, as ILRuntime's does.</summary>
        public void RegisterCLRFieldGetter(FieldInfo f, CLRFieldGetterDelegate getter)
        {
            if (!FieldGetterMap.ContainsKey(f))
                FieldGetterMap[f] = getter;
        }

        public void RegisterCLRFieldSetter(FieldInfo f, CLRFieldSetterDelegate setter)
        {
            if (!FieldSetterMap.ContainsKey(f))
                FieldSetterMap[f] = setter;
        }

        public void RegisterCLRFieldBinding(FieldInfo f, CLRFieldBindingDelegate copyToStack, CLRFieldBindingDelegate assignFromStack)
        {
            if (!FieldBindingMap.ContainsKey(f))
                FieldBindingMap[f] = new KeyValuePair<CLRFieldBindingDelegate, CLRFieldBindingDelegate>(copyToStack, assignFromStack);
        }

        public void RegisterCLRCreateArrayInstance(Type t, CLRCreateArrayInstanceDelegate createArray)
        {
            if (!CreateArrayInstanceMap.ContainsKey(t))
                CreateArrayInstanceMap[t] = createArray;
        }

        public void RegisterCLRCreateDefaultInstance(Type t, CLRCreateDefaultInstanceDelegate createDefaultInstance)
        {
            if (!CreateDefaultInstanceMap.ContainsKey(t))
                CreateDefaultInstanceMap[t] = createDefaultInstance;
        }
    }
}
