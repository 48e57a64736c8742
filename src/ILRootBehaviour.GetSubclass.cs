/*
 * Lists the types derived from a given type. When IsJit is set, it uses reflection over that
 * type's assembly; otherwise it searches the types loaded in appdomain.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public partial class ILRootBehaviour : UnityBehaviour
{
    public List<Type> GetSubclass(Type parentType) 
    {
        var assembly = Assembly.GetAssembly(parentType);
        var list = new List<Type>();
        if (IsJit)
        {
            // IsSubclassOf matches derived types at any depth, and abstract ones are included.
            foreach (var t in assembly.GetTypes())
                if (t.IsSubclassOf(parentType))
                    list.Add(t);
        }
        else
        {
            foreach (var t in appdomain.LoadedTypes)
            {
                if (t.Value.TypeForCLR.BaseType == typeof(System.Object)) //除它以外的类型都继承了UnityEngine.MonoBehaviour
                {
                    continue;
                }
                // Host types that the app domain has looked up are not ILTypes and are skipped.
                var iltype = t.Value as ILRuntime.CLR.TypeSystem.ILType;
                // Only non-abstract types whose direct base is parentType match here, so deeper
                // subclasses are left out.
                if (iltype != null && !iltype.CLRType.IsAbstract && t.Value.TypeForCLR.BaseType == parentType)
                { 
                    list.Add(iltype.CLRType.TypeForCLR);
                }
            }
        }
        return list;
    }
}
