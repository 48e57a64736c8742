/*
 * Singleton that hands out ten preset vertical launch speeds, keys 1 to 5 for leftward and 6 to 10
 * for rightward text, and tracks which are in use so that numbers shown together take different
 * arcs.
 */
using System.Collections.Generic;
using UnityEngine;

// 伤害掉落数值属性管理类
public class DropTextMgr
{
    // 不碰撞抛物线初速度
    public Dictionary<int,float> Parabolas = new Dictionary<int, float>
    {
        {1,5.5f},{2,5.8f},{3,6.1f},{4,6.4f},{5,6.7f},{6,5.5f},{7,5.8f},{8,6.1f},{9,6.4f},{10,6.7f}
    };

    /// <summary>
    /// Negative gravity pulls sideways damage numbers back down; the positive string value makes
    /// other text accelerate upward.
    /// </summary>
    public const float NUMBERGRIVITY = -18f;
    public const float STRINGGRIVITY = 2f;

    // 追踪抛物线是否被占用
    // key: 抛物线key，value：true正在被使用  false未被使用
    private Dictionary<int,bool> BusyDict;

    // 单例
    public static DropTextMgr I = new DropTextMgr();
    private DropTextMgr()
    {
        // Every parabola key starts free; keys outside the table, such as 0, are never tracked, so
        // SetParabolaBusy and SetParabolaFree ignore them.
        BusyDict = new Dictionary<int, bool>();
        foreach (var kv in Parabolas)
        {
            BusyDict.Add(kv.Key, false);
        }
    }

    /// <summary>
    /// 得到一个空闲的抛物线key, 向左方向取1~5，向右方向取6~10，返回第一条空闲的，没有空闲时返回1
    /// </summary>
    public int GetFreeParabola(Vector3 vector)
    {
        foreach (var key in Parabolas)
        {
            if (key.Key < 6 && vector.x < 0)
            {
                if (BusyDict[key.Key] == false)
                {
                    return key.Key;
                }

            }
            else if(key.Key > 5 && vector.x > 0)
            {
                if (BusyDict[key.Key] == false)
                {
                    return key.Key;
                }
            }
        }

        // When every arc on that side is busy, or x is zero, key 1 is reused.
        return 1;
    }

    /// <summary>
    /// 设置抛物线为忙碌状态
    /// </summary>
    public void SetParabolaBusy(int key)
    {
        if (BusyDict.ContainsKey(key))
        {
            BusyDict[key] = true;
        }
    }

    /// <summary>
    /// 设置抛物线为空闲状态
    /// </summary>
    public void SetParabolaFree(int key)
    {
        if(BusyDict.ContainsKey(key))
        {
            BusyDict[key] = false;
        }
        
    }

}
