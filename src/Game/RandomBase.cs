using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// 乱数の基底。派生クラスは Next で32bitの値を返す
    /// </summary>
    public abstract class RandomBase
    {
        protected abstract uint Next();

        /// <summary>
        /// min 以上 max 未満の整数
        /// </summary>
        public int RangeInt(int min, int max)
        {
            if (max <= min) return min;
            return min + (int)(Next() % (uint)(max - min));
        }

        /// <summary>
        /// weightSums は重みの累積和。0..totalWeight の乱数を下回る最初の番号を返す
        /// </summary>
        public int ListLots(ref List<int> weightSums, ref int totalWeight)
        {
            var r = RangeInt(0, totalWeight);
            for (var i = 0; i < weightSums.Count; i++)
            {
                if (r < weightSums[i]) return i;
            }
            return weightSums.Count - 1;
        }
    }
}
