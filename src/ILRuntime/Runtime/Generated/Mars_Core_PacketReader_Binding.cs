/*
 * Binds PacketReader to the ILRuntime interpreter by registering a native handler for a set of its
 * public methods and its byte[] constructor. Register must run on the AppDomain before interpreted
 * code calls those members. Each handler then pops its arguments from the interpreter stack
 * through PopArgument, calls the real PacketReader member and writes the result into the slot the
 * first argument held. Members not listed in Register, such as ReadInt32 or ReadBool, get no
 * handler here.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Method;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;
using Mars.Core;
using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;

namespace ILRuntime.Runtime.Generated
{
    internal partial class Mars_Core_PacketReader_Binding
    {
        /// <summary>
        /// Redirects public PacketReader members to the handlers below, so interpreted scripts
        /// call the native code directly instead of going through reflection. Every name and
        /// parameter list must match an existing overload exactly. Otherwise GetMethod returns null
        /// and that registration fails.
        /// </summary>
        public static unsafe void Register(AppDomain app)
        {
            // DeclaredOnly limits lookups to members declared on PacketReader itself, and Instance
            // together with Static lets one flag set find both kinds; each GetMethod call then
            // matches the exact parameter list it is given.
            BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            Type type = typeof(PacketReader);

            // Type.EmptyTypes selects the parameterless overload, here and in every lookup below
            // that passes it.
            app.RegisterCLRMethodRedirection(type.GetMethod("GetArray", flags, null, Type.EmptyTypes, null), GetArray_2);
            app.RegisterCLRMethodRedirection(type.GetMethod("Read", flags, null, new Type[] { typeof(string) }, null), Read_3);
            app.RegisterCLRMethodRedirection(type.GetMethod("ReadBuffer", flags, null, Type.EmptyTypes, null), ReadBuffer_5);
            app.RegisterCLRMethodRedirection(type.GetMethod("ReadBuffer2", flags, null, Type.EmptyTypes, null), ReadBuffer2_6);
            app.RegisterCLRMethodRedirection(type.GetMethod("ReadBuffer4", flags, null, Type.EmptyTypes, null), ReadBuffer4_7);
            // ReadDbase is registered twice: the empty list picks the parameterless overload,
            // while the next line picks the one taking a Dbase and two string arrays, each with
            // its own handler.
            app.RegisterCLRMethodRedirection(type.GetMethod("ReadDbase", flags, null, Type.EmptyTypes, null), ReadDbase_8);
            app.RegisterCLRMethodRedirection(type.GetMethod("ReadDbase", flags, null, new Type[] { typeof(Dbase), typeof(string[]), typeof(string[]) }, null), ReadDbase_9);
            app.RegisterCLRMethodRedirection(type.GetMethod("ReadString", flags, null, Type.EmptyTypes, null), ReadString_15);
            app.RegisterCLRMethodRedirection(type.GetMethod("ReadString2", flags, null, Type.EmptyTypes, null), ReadString2_16);
            app.RegisterCLRMethodRedirection(type.GetMethod("ReadString4", flags, null, Type.EmptyTypes, null), ReadString4_17);
            app.RegisterCLRMethodRedirection(type.GetMethod("ReadVarLenBuffer", flags, null, Type.EmptyTypes, null), ReadVarLenBuffer_22);
            app.RegisterCLRMethodRedirection(type.GetMethod("ReadVarLenString", flags, null, Type.EmptyTypes, null), ReadVarLenString_25);
            // Only the constructor taking a single byte[] is redirected, so the one taking an
            // array with a start index and length has no handler here.
            app.RegisterCLRMethodRedirection(type.GetConstructor(flags, null, new Type[] { typeof(byte[]) }, null), Ctor_0);
        }

        /// <summary>
        /// Converts one interpreter stack slot to a CLR value of type T and then frees that slot;
        /// handlers call it from the topmost argument down to the first. CheckCLRTypes adjusts the
        /// raw object to the CLR type before the cast, and a value that cannot become T makes the
        /// cast throw.
        /// </summary>
        private static unsafe T PopArgument<T>(ILIntepreter __intp, StackObject* slot, IList<object> __mStack)
        {
            T value = (T)typeof(T).CheckCLRTypes(StackObject.ToObject(slot, __intp.AppDomain, __mStack));
            __intp.Free(slot);
            return value;
        }

        /// <summary>
        /// Every instance handler uses one layout: the reader sits at __esp minus the argument
        /// count including the instance, and that same slot receives the return value. With a
        /// single slot, the reader at __esp - 1 is popped and GetArray's array is written in its
        /// place; the pointer PushObject returns goes back to the interpreter.
        /// </summary>
        private static unsafe StackObject* GetArray_2(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            StackObject* result = ILIntepreter.Minus(__esp, 1);
            PacketReader reader = PopArgument<PacketReader>(__intp, ILIntepreter.Minus(__esp, 1), __mStack);
            return ILIntepreter.PushObject(result, __mStack, reader.GetArray(), false);
        }

        /// <summary>
        /// Two slots: the reader at __esp - 2 and the type string above it at __esp - 1, so the
        /// string is popped first. The result is pushed with boxing on because Read returns object,
        /// so a number read by it stays a boxed object for the caller.
        /// </summary>
        private static unsafe StackObject* Read_3(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            StackObject* result = ILIntepreter.Minus(__esp, 2);
            string type = PopArgument<string>(__intp, ILIntepreter.Minus(__esp, 1), __mStack);
            PacketReader reader = PopArgument<PacketReader>(__intp, ILIntepreter.Minus(__esp, 2), __mStack);

            object value = reader.Read(type);
            // When Read yields a cross-binding adaptor, the caller receives the interpreted
            // instance it wraps instead of the adaptor object.
            CrossBindingAdaptorType adaptor = value as CrossBindingAdaptorType;
            if (adaptor != null)
            {
                return ILIntepreter.PushObject(result, __mStack, adaptor.ILInstance, true);
            }
            return ILIntepreter.PushObject(result, __mStack, value, true);
        }

        /// <summary>
        /// Same one-slot layout as GetArray_2; each parameterless handler after it repeats this and
        /// differs only in the member it calls.
        /// </summary>
        private static unsafe StackObject* ReadBuffer_5(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            StackObject* result = ILIntepreter.Minus(__esp, 1);
            PacketReader reader = PopArgument<PacketReader>(__intp, ILIntepreter.Minus(__esp, 1), __mStack);
            return ILIntepreter.PushObject(result, __mStack, reader.ReadBuffer(), false);
        }

        private static unsafe StackObject* ReadBuffer2_6(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            StackObject* result = ILIntepreter.Minus(__esp, 1);
            PacketReader reader = PopArgument<PacketReader>(__intp, ILIntepreter.Minus(__esp, 1), __mStack);
            return ILIntepreter.PushObject(result, __mStack, reader.ReadBuffer2(), false);
        }

        private static unsafe StackObject* ReadBuffer4_7(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            StackObject* result = ILIntepreter.Minus(__esp, 1);
            PacketReader reader = PopArgument<PacketReader>(__intp, ILIntepreter.Minus(__esp, 1), __mStack);
            return ILIntepreter.PushObject(result, __mStack, reader.ReadBuffer4(), false);
        }

        private static unsafe StackObject* ReadDbase_8(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            StackObject* result = ILIntepreter.Minus(__esp, 1);
            PacketReader reader = PopArgument<PacketReader>(__intp, ILIntepreter.Minus(__esp, 1), __mStack);
            return ILIntepreter.PushObject(result, __mStack, reader.ReadDbase(), false);
        }

        /// <summary>
        /// Four slots from bottom to top: reader at __esp - 4, target Dbase at __esp - 3, key array
        /// at __esp - 2 and value array at __esp - 1. They are popped top first, and the returned
        /// Dbase lands in the reader's slot.
        /// </summary>
        private static unsafe StackObject* ReadDbase_9(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            StackObject* result = ILIntepreter.Minus(__esp, 4);
            string[] value = PopArgument<string[]>(__intp, ILIntepreter.Minus(__esp, 1), __mStack);
            string[] key = PopArgument<string[]>(__intp, ILIntepreter.Minus(__esp, 2), __mStack);
            Dbase target = PopArgument<Dbase>(__intp, ILIntepreter.Minus(__esp, 3), __mStack);
            PacketReader reader = PopArgument<PacketReader>(__intp, ILIntepreter.Minus(__esp, 4), __mStack);
            return ILIntepreter.PushObject(result, __mStack, reader.ReadDbase(target, key, value), false);
        }

        private static unsafe StackObject* ReadString_15(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            StackObject* result = ILIntepreter.Minus(__esp, 1);
            PacketReader reader = PopArgument<PacketReader>(__intp, ILIntepreter.Minus(__esp, 1), __mStack);
            return ILIntepreter.PushObject(result, __mStack, reader.ReadString(), false);
        }

        private static unsafe StackObject* ReadString2_16(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            StackObject* result = ILIntepreter.Minus(__esp, 1);
            PacketReader reader = PopArgument<PacketReader>(__intp, ILIntepreter.Minus(__esp, 1), __mStack);
            return ILIntepreter.PushObject(result, __mStack, reader.ReadString2(), false);
        }

        private static unsafe StackObject* ReadString4_17(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            StackObject* result = ILIntepreter.Minus(__esp, 1);
            PacketReader reader = PopArgument<PacketReader>(__intp, ILIntepreter.Minus(__esp, 1), __mStack);
            return ILIntepreter.PushObject(result, __mStack, reader.ReadString4(), false);
        }

        private static unsafe StackObject* ReadVarLenBuffer_22(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            StackObject* result = ILIntepreter.Minus(__esp, 1);
            PacketReader reader = PopArgument<PacketReader>(__intp, ILIntepreter.Minus(__esp, 1), __mStack);
            return ILIntepreter.PushObject(result, __mStack, reader.ReadVarLenBuffer(), false);
        }

        private static unsafe StackObject* ReadVarLenString_25(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            StackObject* result = ILIntepreter.Minus(__esp, 1);
            PacketReader reader = PopArgument<PacketReader>(__intp, ILIntepreter.Minus(__esp, 1), __mStack);
            return ILIntepreter.PushObject(result, __mStack, reader.ReadVarLenString(), false);
        }

        /// <summary>
        /// For the constructor the only slot is the byte[] argument, so the new reader replaces it
        /// at __esp - 1; isNewObj is not consulted.
        /// </summary>
        private static unsafe StackObject* Ctor_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            StackObject* result = ILIntepreter.Minus(__esp, 1);
            byte[] datas = PopArgument<byte[]>(__intp, ILIntepreter.Minus(__esp, 1), __mStack);
            return ILIntepreter.PushObject(result, __mStack, new PacketReader(datas), false);
        }
    }
}
