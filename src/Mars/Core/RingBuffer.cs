/*
 * Keeps a first-in first-out byte queue in a circular array that grows on demand. rindex marks the
 * oldest byte and available the number stored; the write slot is derived from both. Write and Read
 * take the same lock, and Write grows the array first, so stored bytes are not overwritten.
 */
using UnityEngine;

namespace Mars.Core {
public class RingBuffer {
    private byte[] data;
    private int rindex;
    private int available;
    private readonly object cs = new object();

    public RingBuffer(int capacity)
    {
        AssertX.CheckCondition(capacity > 0);
        data = new byte[capacity];
        rindex = 0;
        available = 0;
    }

    /// <summary>
    /// Write slot is rindex + available wrapped once: capacity 8, rindex 6 and 4 stored give 2; -1
    /// when full, which Write avoids by growing first.
    /// </summary>
    private int windex
    {
        get {
            return (available >= data.Length) ? -1 :
                ((rindex + available) < data.Length) ? rindex + available : rindex + available - data.Length;
        }
    }

    /// <summary>
    /// 追加数据
    /// </summary>
    public void Write(byte[] src, int offset, int count)
    {
        if (count == 0)
            return;
        lock (cs) {
            MakeSureCapacity(count);
            var wi = this.windex;
            // One copy when the tail has room, else fill to the end and wrap the rest to slot 0.
            if (data.Length - wi >= count) {
                System.Array.Copy(src, offset, data, wi, count);
            } else {
                var count1 = data.Length - wi;
                var count2 = count - count1;
                System.Array.Copy(src, offset, data, wi, count1);
                System.Array.Copy(src, offset + count1, data, 0, count2);
            }
            available += count;
        }
    }

    public void Write(byte[] src)
    {
        Write(src, 0, src.Length);
    }

    /// <summary>
    /// 读数据
    /// </summary>
    public int Read(byte[] bs, int offset, int count)
    {
        lock (cs) {
            // Requests beyond the stored count are clamped, so an empty buffer returns 0.
            if (available < count)
                count = available;
            if (rindex + count > data.Length) {
                var count1 = data.Length - rindex;
                var count2 = count - count1;
                System.Array.Copy(data, rindex, bs, offset, count1);
                System.Array.Copy(data, 0, bs, offset + count1, count2);
            } else {
                System.Array.Copy(data, rindex, bs, offset, count);
            }
            rindex += count;
            rindex = rindex % data.Length;
            available -= count;
            return count;
        }
    }

    public int Read(byte[] bs)
    {
        return Read(bs, 0, bs.Length);
    }

    private void MakeSureCapacity(int capacity)
    {
        //还有足够的空间存放新数据
        var oldCap = data.Length;
        if (oldCap - available >= capacity)
            return;

        //按2倍增长,更新一个合适的容量
        var newCap = oldCap;
        // Doubles until the free space fits: capacity 4 with 3 stored and 6 needed tries 8 (5
        // free), then 16 (13 free).
        do {
            newCap *= 2;
        } while (newCap - available < capacity);

        var newData = new byte[newCap];
        //数据未跨越末尾时直接复制
        if ((rindex + available) < oldCap) {
            System.Array.Copy(data, rindex, newData, 0, available);
        } else {
            //拼起来
            var count1 = oldCap - rindex;
            var count2 = available - count1;
            System.Array.Copy(data, rindex, newData, 0, count1);
            System.Array.Copy(data, 0, newData, count1, count2);
        }
        this.data = newData;
        // Data now starts at slot 0, so the derived write slot equals available.
        this.rindex = 0;
    }
}
}
