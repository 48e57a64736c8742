/*
 * Lets a MonoBehaviour schedule plain delegates with Unity's name-based Invoke and
 * InvokeRepeating. Each scheduled delegate takes one of 50 slots in mixedInvoker. Slot n is bound
 * to the private method named Invoke plus n, which Unity calls by name and which forwards to
 * ExecuteInvoke to run the delegate with its state. Cancel and query methods find slots by index
 * or by delegate equality, and an unrelated object can be attached through Init and read back from
 * I.
 */
using System;
using UnityEngine;

/// <summary>
/// The Unity behaviour base.
/// </summary>
public class UnityBehaviour : MonoBehaviour
{
	
	#region Fields
	/// <summary>
	/// The instance.
	/// </summary>
	private object instance;
	#endregion
	
	#region Properties
	/// <summary>
	/// Gets or sets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public object I
	{
		get { return this.instance; }
		private set { this.instance = value; }
	}
	#endregion

	/// <summary>
	/// Init the specified instance.
	/// </summary>
	public virtual void Init(object instance)
	{
		this.instance = instance;
	}
	
	public virtual void Cleanup()
	{
	}
	
	/// <summary>
	/// Ties a slot index to its delegate and state. CsharpName builds the method name Unity
	/// invokes, so No 7 gives Invoke7.
	/// </summary>
	private class InvokeInfo
	{
		public string CsharpName { get { return "Invoke" + this.No; } }
		
		public int No;
		public bool IsRepeated;
		public System.Action<object> Action;
		public object State;
	}
	
	#region InvokeScript
	/// <summary>
	/// Unity's Invoke can only target a method by name, so each slot needs its own fixed method,
	/// and their count must match MAX_INVOKER.
	/// </summary>
	private void Invoke0() { this.ExecuteInvoke(0); }
	private void Invoke1() { this.ExecuteInvoke(1); }
	private void Invoke2() { this.ExecuteInvoke(2); }
	private void Invoke3() { this.ExecuteInvoke(3); }
	private void Invoke4() { this.ExecuteInvoke(4); }
	private void Invoke5() { this.ExecuteInvoke(5); }
	private void Invoke6() { this.ExecuteInvoke(6); }
	private void Invoke7() { this.ExecuteInvoke(7); }
	private void Invoke8() { this.ExecuteInvoke(8); }
	private void Invoke9() { this.ExecuteInvoke(9); }
	private void Invoke10() { this.ExecuteInvoke(10); }
	private void Invoke11() { this.ExecuteInvoke(11); }
	private void Invoke12() { this.ExecuteInvoke(12); }
	private void Invoke13() { this.ExecuteInvoke(13); }
	private void Invoke14() { this.ExecuteInvoke(14); }
	private void Invoke15() { this.ExecuteInvoke(15); }
	private void Invoke16() { this.ExecuteInvoke(16); }
	private void Invoke17() { this.ExecuteInvoke(17); }
	private void Invoke18() { this.ExecuteInvoke(18); }
	private void Invoke19() { this.ExecuteInvoke(19); }
	private void Invoke20() { this.ExecuteInvoke(20); }
	private void Invoke21() { this.ExecuteInvoke(21); }
	private void Invoke22() { this.ExecuteInvoke(22); }
	private void Invoke23() { this.ExecuteInvoke(23); }
	private void Invoke24() { this.ExecuteInvoke(24); }
	private void Invoke25() { this.ExecuteInvoke(25); }
	private void Invoke26() { this.ExecuteInvoke(26); }
	private void Invoke27() { this.ExecuteInvoke(27); }
	private void Invoke28() { this.ExecuteInvoke(28); }
	private void Invoke29() { this.ExecuteInvoke(29); }
	private void Invoke30() { this.ExecuteInvoke(30); }
	private void Invoke31() { this.ExecuteInvoke(31); }
	private void Invoke32() { this.ExecuteInvoke(32); }
	private void Invoke33() { this.ExecuteInvoke(33); }
	private void Invoke34() { this.ExecuteInvoke(34); }
	private void Invoke35() { this.ExecuteInvoke(35); }
	private void Invoke36() { this.ExecuteInvoke(36); }
	private void Invoke37() { this.ExecuteInvoke(37); }
	private void Invoke38() { this.ExecuteInvoke(38); }
	private void Invoke39() { this.ExecuteInvoke(39); }
	private void Invoke40() { this.ExecuteInvoke(40); }
	private void Invoke41() { this.ExecuteInvoke(41); }
	private void Invoke42() { this.ExecuteInvoke(42); }
	private void Invoke43() { this.ExecuteInvoke(43); }
	private void Invoke44() { this.ExecuteInvoke(44); }
	private void Invoke45() { this.ExecuteInvoke(45); }
	private void Invoke46() { this.ExecuteInvoke(46); }
	private void Invoke47() { this.ExecuteInvoke(47); }
	private void Invoke48() { this.ExecuteInvoke(48); }
	private void Invoke49() { this.ExecuteInvoke(49); }

	private const int MAX_INVOKER = 50;
	private InvokeInfo[] mixedInvoker = new InvokeInfo[MAX_INVOKER];
	
	/// <summary>
	/// One-shot slots are cleared before the action runs, so the action may schedule again and
	/// reuse the same slot. Repeating slots stay until cancelled. A slot already freed by a cancel
	/// makes a late call return without running anything.
	/// </summary>
	private void ExecuteInvoke(int index)
	{
		if (index < 0 || index >= UnityBehaviour.MAX_INVOKER) {
			return;
		}
		
		InvokeInfo info = this.mixedInvoker[index];
		if (null == info) {
			return;
		}

		if (!info.IsRepeated) {
			this.mixedInvoker[index] = null;
		}

		if (null != info.Action) {
			info.Action(info.State);
		}
	}
	
	/// <summary>
	/// Returns the lowest empty slot, or -1 when all 50 are taken. For example, with slots 0 and 1
	/// busy and 2 free, it returns 2 and the call is bound to Invoke2.
	/// </summary>
	private int FindIdleInvokeIndex()
	{
		int idleIndex = -1;
			
		for (int i = 0; i < this.mixedInvoker.Length; i++)
		{
			if (null == this.mixedInvoker[i]) {
				idleIndex = i;
				break;
			}
		}
			
		return idleIndex;
	}
	
	/// <summary>
	/// Matches by delegate equality, so a newly built delegate for the same method and target still
	/// matches. When one action sits in several slots, only the lowest one is returned.
	/// </summary>
	private InvokeInfo FindInvokeInfo(System.Action<object> action)
	{
		for (int i = 0; i < this.mixedInvoker.Length; i++) {
			if (null != this.mixedInvoker[i] && this.mixedInvoker[i].Action == action) {
				return this.mixedInvoker[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Stops Unity's pending call for each used slot before freeing it, so no stale name-based call
	/// is left to fire into a reused slot.
	/// </summary>
	public void CancelInvokeScript()
	{
		for (int i = 0; i < this.mixedInvoker.Length; i++) {
			InvokeInfo item = this.mixedInvoker[i];
			if (null != item) {
				this.CancelInvoke(item.CsharpName);
				this.mixedInvoker[i] = null;
			}
		}
	}
	
	/// <summary>
	/// Cancels only the first slot holding this action, so other copies need further calls.
	/// </summary>
	public void CancelInvokeScript(System.Action<object> action)
	{
		InvokeInfo item = this.FindInvokeInfo(action);
		if (null == item) {
			return;
		}
		
		this.CancelInvoke(item.CsharpName);
		this.mixedInvoker[item.No] = null;
	}
	
	/// <summary>
	/// When every slot is busy, the error is logged and the action is dropped without being
	/// scheduled.
	/// </summary>
	public void InvokeScript(System.Action<object> action, float delay, object state = null)
	{
		int idleIndex = this.FindIdleInvokeIndex();
		if (-1 == idleIndex) {
			global::Mars.Core.LogMgr.I.Error("Invoker has overrun.(max:{0})", this.mixedInvoker.Length);
			return;
		}
			
		this.mixedInvoker[idleIndex] = new InvokeInfo {
			Action = action,
			IsRepeated = false,
			No = idleIndex,
			State = state
		};
		
		this.Invoke(this.mixedInvoker[idleIndex].CsharpName, delay);
	}
	
	/// <summary>
	/// Uses the same slot handling as InvokeScript, but marks the slot repeating so ExecuteInvoke
	/// keeps it until a cancel frees it.
	/// </summary>
	public void InvokeScriptRepeating(System.Action<object> action, float delay, float repeatRate, object state = null)
	{
		int idleIndex = this.FindIdleInvokeIndex();
		if (-1 == idleIndex) {
			global::Mars.Core.LogMgr.I.Error("Invoker has overrun.(max:{0})", this.mixedInvoker.Length);
			return;
		}
			
		this.mixedInvoker[idleIndex] = new InvokeInfo {
			Action = action,
			IsRepeated = true,
			No = idleIndex,
			State = state
		};
		
		this.InvokeRepeating(this.mixedInvoker[idleIndex].CsharpName, delay, repeatRate);
	}
	
	public bool IsScriptInvoking(System.Action<object> action)
	{
		return null != this.FindInvokeInfo(action);
	}
	
	/// <summary>
	/// True while any slot is occupied, including repeating ones that never clear on their own.
	/// </summary>
	public bool IsScriptInvoking()
	{
		for (int i = 0; i < this.mixedInvoker.Length; i++) {
			InvokeInfo item = this.mixedInvoker[i];
			if (null != item) {
				return true;
			}
		}
		
		return false;
	}
	#endregion
}
