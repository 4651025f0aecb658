/*
 * Seed and stream are XORed into fixed start constants; each Next drops x_, shifts the other words
 * down and mixes a new w_.
 */
namespace Game
{
    /// <summary>
    /// xorshift128 による決定的な乱数。同じ seed と stream からは同じ列が出る
    /// </summary>
    public class RandomXS : RandomBase
    {
        private uint x_, y_, z_, w_;

        public RandomXS(int seed, int stream = 0)
        {
            x_ = 123456789u ^ (uint)seed;
            y_ = 362436069u ^ (uint)stream;
            z_ = 521288629u;
            w_ = 88675123u ^ (uint)seed * 1812433253u;
            // An all-zero xorshift state would stay zero forever, so w_ is set to 1 instead.
            if ((x_ | y_ | z_ | w_) == 0) w_ = 1;
        }

        protected override uint Next()
        {
            var t = x_ ^ (x_ << 11);
            x_ = y_; y_ = z_; z_ = w_;
            w_ = (w_ ^ (w_ >> 19)) ^ (t ^ (t >> 8));
            return w_;
        }
    }
}
