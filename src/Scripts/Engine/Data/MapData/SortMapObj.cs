/*
 * Pairs a MapObj with its list index so the nested Comparer orders objects by layer, then by y
 * plus baseLine, then by index, which keeps ties in their original order.
 */
using System.Collections;
using System.Collections.Generic;

public class SortMapObj
{
    public MapObj mapObj;
    public int index;

    public SortMapObj(MapObj mapObj, int index)
    {
        this.mapObj = mapObj;
        this.index = index;
    }

    public class Comparer : IComparer<SortMapObj>
    {
        public int Compare(SortMapObj a, SortMapObj b)
        {
            if (a.mapObj.layer == b.mapObj.layer)
            {
                if (a.mapObj.y + a.mapObj.baseLine == b.mapObj.y + b.mapObj.baseLine)
                {
                    return a.index - b.index;
                }
                else
                {
                    // On the same layer, y 10 plus baseLine 5 against y 12 plus baseLine 0 gives
                    // 15 - 12 = 3, so the first object sorts after the second.
                    return (a.mapObj.y + a.mapObj.baseLine) - (b.mapObj.y + b.mapObj.baseLine);
                }
            }
            else
            {
                return a.mapObj.layer - b.mapObj.layer;
            }
        }
    }
}
