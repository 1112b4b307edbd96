using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Prices by level from a table row's formula id and price parameters.
    /// </summary>
    public static class FormulaCaculator
    {
        public static BigInteger CalcFormulaVal(int formulaId, int level, BigInteger[] priceParams)
        {
            switch (formulaId)
            {
                case 1:
                    // Linear: base + step × level.
                    return priceParams[0] + priceParams[1] * level;
                case 2:
                    // Growth: base, raised by rate percent a level.
                    BigInteger val = priceParams[0];
                    for (int i = 0; i < level; i++)
                    {
                        val = val * (priceParams[1] + 100) / 100;
                    }
                    return val;
            }
            Log.w("Unknown formula " + formulaId);
            return priceParams[0];
        }
    }
}
