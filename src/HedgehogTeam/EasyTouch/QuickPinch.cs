using UnityEngine;

using HedgehogTeam.EasyTouch ;

namespace HedgehogTeam.EasyTouch
{
	/// <summary>
	/// Quick command : pinch 
	/// </summary>
	public class QuickPinch : MonoBehaviour {

		/// <summary>
		/// Default pinch range runs from half to one and a half times; limitMin should stay below
		/// limitMax.
		/// </summary>
		public float limitMax = 1.5f;
		public float limitMin = 0.5f;
		
	}
}
