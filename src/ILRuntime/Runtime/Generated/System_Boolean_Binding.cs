/*
 * Registers a factory that lets the interpreter allocate bool arrays, returning a new bool[s] for
 * each requested length s.
 */
using System;

namespace ILRuntime.Runtime.Generated
{
    unsafe class System_Boolean_Binding
    {
        public System_Boolean_Binding()
        {
        }

        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Type realClass = typeof(System.Boolean);
            app.RegisterCLRCreateArrayInstance(realClass, s => new System.Boolean[s]);
        }
    }
}
