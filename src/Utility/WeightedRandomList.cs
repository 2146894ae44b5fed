/*
 * A list whose GetRandom picks an element with probability proportional to its weight; elements
 * that lack IHaveWeight or a positive weight count as 0.
 */
using System.Collections.Generic;

namespace Utility.Random
{
    public interface IHaveWeight
    {
        double Weight { get; }
    }

    public class WeightedRandomList<T> : List<T> where T : class
    {
        private readonly System.Random random = new System.Random();

        public T GetRandom()
        {
            double total = 0;
            foreach (T item in this)
            {
                total += WeightOf(item);
            }
            double pick = random.NextDouble() * total;
            foreach (T item in this)
            {
                double weight = WeightOf(item);
                // With weights 1 and 3 and pick 2.5, the first is skipped (2.5 ≥ 1), leaving 1.5 <
                // 3, so the second wins. A zero total returns null.
                if (weight > 0 && pick < weight)
                {
                    return item;
                }
                pick -= weight;
            }
            return null;
        }

        private static double WeightOf(T item)
        {
            IHaveWeight weighted = item as IHaveWeight;
            return weighted != null && weighted.Weight > 0 ? weighted.Weight : 0;
        }
    }
}
