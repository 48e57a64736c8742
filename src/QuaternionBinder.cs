/*
 * Lets the ILRuntime interpreter pass a Quaternion without boxing; CopyValueTypeToStack and
 * AssignFromStack form a pair that must give each field the same slot.
 */
using System.Collections.Generic;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;
using UnityEngine;

/// <summary>
/// Keeps a Quaternion on the script stack as its fields, one float per slot below ptr.
/// </summary>
public unsafe class QuaternionBinder : ValueTypeBinder<Quaternion>
{
    public override void CopyValueTypeToStack(ref Quaternion ins, StackObject* ptr, IList<object> mStack)
    {
        // Each float is stored in the raw bits of its slot's Value field: ptr-1 takes x, down to
        // ptr-4, which takes w.
        var v = ILIntepreter.Minus(ptr, 1);
        *(float*)&v->Value = ins.x;
        v = ILIntepreter.Minus(ptr, 2);
        *(float*)&v->Value = ins.y;
        v = ILIntepreter.Minus(ptr, 3);
        *(float*)&v->Value = ins.z;
        v = ILIntepreter.Minus(ptr, 4);
        *(float*)&v->Value = ins.w;
    }

    public override void AssignFromStack(ref Quaternion ins, StackObject* ptr, IList<object> mStack)
    {
        // Reads the slots in the layout written above; changing the order in only one method would
        // swap components on the way back.
        var v = ILIntepreter.Minus(ptr, 1);
        ins.x = *(float*)&v->Value;
        v = ILIntepreter.Minus(ptr, 2);
        ins.y = *(float*)&v->Value;
        v = ILIntepreter.Minus(ptr, 3);
        ins.z = *(float*)&v->Value;
        v = ILIntepreter.Minus(ptr, 4);
        ins.w = *(float*)&v->Value;
    }
}
