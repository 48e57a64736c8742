// Stands in for iTween's root component (iTweenRoot): the holder GameMain adds beside itself; no tween runs on it here.
using UnityEngine;

public partial class iTweenRoot : MonoBehaviour
{
}
