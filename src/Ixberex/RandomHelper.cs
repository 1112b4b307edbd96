// In the global namespace: game files with no `using Ixberex` (Anim.cs) call it too.

/// <summary>
/// The game's random numbers, from a fixed seed so that runs repeat; Seed starts the sequence
/// again (tests use it).
/// </summary>
public static class RandomHelper
{
    public const int DEFAULT_SEED = 20180101;

    private static System.Random m_Random = new System.Random(DEFAULT_SEED);

    public static void Seed(int seed)
    {
        m_Random = new System.Random(seed);
    }

    /// <summary>
    /// From min up to max, max left out.
    /// </summary>
    public static int Range(int min, int max)
    {
        return m_Random.Next(min, max);
    }

    public static float Range(float min, float max)
    {
        return min + (float)m_Random.NextDouble() * (max - min);
    }
}
