/*
 * Binds four instance fields of DrowPolygon so interpreted code can read and write them. Register
 * looks up each field by name and gives the app domain a boxed getter and setter for it.
 * VerticesDistances also gets stack-level copy and assign routines, which move the value directly
 * between the field and an interpreter stack slot. The boxed pair passes values as object, while
 * the stack pair works through StackObject pointers and the interpreter's managed object list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe partial class DrowPolygon_Binding
    {
        static CLRFieldGetterDelegate fillGetter;
        static CLRFieldSetterDelegate fillSetter;
        static CLRFieldBindingDelegate fillCopyToStack;
        static CLRFieldBindingDelegate fillAssignFromStack;
        static CLRFieldGetterDelegate sidesGetter;
        static CLRFieldSetterDelegate sidesSetter;
        static CLRFieldBindingDelegate sidesCopyToStack;
        static CLRFieldBindingDelegate sidesAssignFromStack;
        static CLRFieldGetterDelegate thicknessGetter;
        static CLRFieldSetterDelegate thicknessSetter;
        static CLRFieldBindingDelegate thicknessCopyToStack;
        static CLRFieldBindingDelegate thicknessAssignFromStack;
        static CLRFieldGetterDelegate verticesDistancesGetter;
        static CLRFieldSetterDelegate verticesDistancesSetter;
        static CLRFieldBindingDelegate verticesDistancesCopyToStack;
        static CLRFieldBindingDelegate verticesDistancesAssignFromStack;
        public DrowPolygon_Binding()
        {
        }
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // Instance is included because all four fields are looked up as instance members, and
            // NonPublic lets GetField find them even when they are not public.
            System.Reflection.BindingFlags flag = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance;
            FieldInfo field;
            Type[] args;
            Type type = typeof(DrowPolygon);
            // The field variable is reused, so each registration must come right after its own
            // GetField call. Reordering these lines would attach a delegate to the wrong field.
            field = type.GetField("fill", flag);
            app.RegisterCLRFieldGetter(field, get_fill_0);
            app.RegisterCLRFieldSetter(field, set_fill_0);
            field = type.GetField("sides", flag);
            app.RegisterCLRFieldGetter(field, get_sides_1);
            app.RegisterCLRFieldSetter(field, set_sides_1);
            field = type.GetField("thickness", flag);
            app.RegisterCLRFieldGetter(field, get_thickness_2);
            app.RegisterCLRFieldSetter(field, set_thickness_2);
            field = type.GetField("VerticesDistances", flag);
            app.RegisterCLRFieldGetter(field, get_VerticesDistances_3);
            app.RegisterCLRFieldSetter(field, set_VerticesDistances_3);
            // Only VerticesDistances gets the stack binding; the bool, int and float fields rely
            // on the boxed getter and setter alone.
            app.RegisterCLRFieldBinding(field, CopyToStack_VerticesDistances_3, AssignFromStack_VerticesDistances_3);


        }



        static object get_fill_0(ref object o)
        {
            return ((DrowPolygon)o).fill;
        }

        /// <summary>
        /// The unboxing cast needs v to be exactly a boxed bool, so a boxed int or a null throws
        /// instead of converting.
        /// </summary>
        static void set_fill_0(ref object o, object v)
        {
            ((DrowPolygon)o).fill = (System.Boolean)v;
        }

        static object get_sides_1(ref object o)
        {
            return ((DrowPolygon)o).sides;
        }

        /// <summary>
        /// The same exact-type rule applies here: v must be a boxed Int32, so a boxed long or float
        /// is rejected by the cast.
        /// </summary>
        static void set_sides_1(ref object o, object v)
        {
            ((DrowPolygon)o).sides = (System.Int32)v;
        }

        static object get_thickness_2(ref object o)
        {
            return ((DrowPolygon)o).thickness;
        }

        static void set_thickness_2(ref object o, object v)
        {
            ((DrowPolygon)o).thickness = (System.Single)v;
        }

        static object get_VerticesDistances_3(ref object o)
        {
            return ((DrowPolygon)o).VerticesDistances;
        }
        /// <summary>
        /// Reads the array reference and pushes it onto the interpreter stack at __ret. It returns
        /// the stack pointer that PushObject gives back, so the caller continues from there.
        /// </summary>
        static unsafe StackObject* CopyToStack_VerticesDistances_3(ref object o, ILIntepreter __intp, StackObject* __ret, IList<object> __mStack)
        {
            var result_of_this_method = ((DrowPolygon)o).VerticesDistances;
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        static void set_VerticesDistances_3(ref object o, object v)
        {
            ((DrowPolygon)o).VerticesDistances = (System.Single[])v;
        }
        /// <summary>
        /// Turns the stack slot at ptr_of_this_method into an object, runs it through CheckCLRTypes
        /// for float[] and stores it in the field. The pointer is returned unchanged.
        /// </summary>
        static unsafe StackObject* AssignFromStack_VerticesDistances_3(ref object o, ILIntepreter __intp, StackObject* ptr_of_this_method, IList<object> __mStack)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            var result_of_this_method = (System.Single[])typeof(System.Single[]).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            ((DrowPolygon)o).VerticesDistances = result_of_this_method;
            return ptr_of_this_method;
        }



    }
}
