/*
 * Registers an ILRuntime cross-binding adaptor for three interfaces, so host code such as a
 * coroutine runner can take a script iterator as an IEnumerator. CreateCLRInstance wraps each
 * script instance in an Adaptor. Each Adaptor member looks up the matching script method by name
 * on every call and runs it through the AppDomain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;

/// <summary>
/// Lets a script's iterator run as a host coroutine: the adaptor forwards the enumerator calls to
/// the script object.
/// </summary>
public class CoroutineAdapter : CrossBindingAdaptor
{
    /// <summary>
    /// Null because the adaptor covers several interfaces, which BaseCLRTypes lists instead.
    /// </summary>
    public override Type BaseCLRType { get { return null; } }

    public override Type[] BaseCLRTypes
    {
        get { return new Type[] { typeof(IEnumerator<object>), typeof(IEnumerator), typeof(IDisposable) }; }
    }

    public override Type AdaptorType { get { return typeof(Adaptor); } }

    public override object CreateCLRInstance(ILRuntime.Runtime.Enviorment.AppDomain appdomain, ILTypeInstance instance)
    {
        return new Adaptor(appdomain, instance);
    }

    internal class Adaptor : IEnumerator<object>, CrossBindingAdaptorType
    {
        ILTypeInstance instance;
        ILRuntime.Runtime.Enviorment.AppDomain appdomain;

        public Adaptor(ILRuntime.Runtime.Enviorment.AppDomain appdomain, ILTypeInstance instance)
        {
            this.appdomain = appdomain;
            this.instance = instance;
        }

        public ILTypeInstance ILInstance { get { return instance; } }

        object Call(string name, string explicitName)
        {
            // Tries the plain name first, then the explicit-interface name the C# compiler gives
            // explicitly implemented iterator members; the 0 is the parameter count. The lookup is
            // repeated on every call.
            IMethod m = instance.Type.GetMethod(name, 0) ?? instance.Type.GetMethod(explicitName, 0);
            return appdomain.Invoke(m, instance);
        }

        public object Current { get { return Call("get_Current", "System.Collections.IEnumerator.get_Current"); } }

        public bool MoveNext()
        {
            // The cast assumes the script's MoveNext returns a bool.
            return (bool)Call("MoveNext", "System.Collections.IEnumerator.MoveNext");
        }

        public void Reset()
        {
            Call("Reset", "System.Collections.IEnumerator.Reset");
        }

        public void Dispose()
        {
            Call("Dispose", "System.IDisposable.Dispose");
        }
    }
}
