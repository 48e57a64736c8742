/*
 * Lets interpreted script read and write the float fields limitMax and limitMin on EasyTouch's
 * QuickPinch. Register maps each field to a static getter and setter that cast the object and box
 * or unbox the value.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Method;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe partial class HedgehogTeam_EasyTouch_QuickPinch_Binding
    {
        /// <summary>
        /// Registers reflection getters and setters for both pinch limits.
        /// </summary>
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // DeclaredOnly means both fields must be declared on QuickPinch itself; GetField
            // returns null for an inherited one.
            BindingFlags flag = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
            FieldInfo field;
            Type[] args;
            Type type = typeof(global::HedgehogTeam.EasyTouch.QuickPinch);
            field = type.GetField("limitMax", flag);
            app.RegisterCLRFieldGetter(field, get_limitMax_0);
            app.RegisterCLRFieldSetter(field, set_limitMax_0);
            field = type.GetField("limitMin", flag);
            app.RegisterCLRFieldGetter(field, get_limitMin_1);
            app.RegisterCLRFieldSetter(field, set_limitMin_1);


        }


        static object get_limitMax_0(ref object o)
        {
            return ((global::HedgehogTeam.EasyTouch.QuickPinch)o).limitMax;
        }
        /// <summary>
        /// The (System.Single) unboxing cast only accepts a boxed float; a boxed int or double
        /// throws InvalidCastException.
        /// </summary>
        static void set_limitMax_0(ref object o, object v)
        {
            ((global::HedgehogTeam.EasyTouch.QuickPinch)o).limitMax = (System.Single)v;
        }
        static object get_limitMin_1(ref object o)
        {
            return ((global::HedgehogTeam.EasyTouch.QuickPinch)o).limitMin;
        }
        static void set_limitMin_1(ref object o, object v)
        {
            ((global::HedgehogTeam.EasyTouch.QuickPinch)o).limitMin = (System.Single)v;
        }

    }
}
