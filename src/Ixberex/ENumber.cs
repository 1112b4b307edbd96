// EInt and EFloat are in the global namespace: table and save classes without `using Ixberex` use
// them.

/// <summary>
/// Holder of an int for table and save fields; converts to and from int.
/// </summary>
public struct EInt
{
    public int value;

    public EInt(int value)
    {
        this.value = value;
    }

    public static implicit operator EInt(int value)
    {
        return new EInt(value);
    }

    public static implicit operator int(EInt v)
    {
        return v.value;
    }

    public override string ToString()
    {
        return value.ToString();
    }
}

/// <summary>
/// Holder of a float for table fields; converts to and from float (and from int).
/// </summary>
public struct EFloat
{
    public float value;

    public EFloat(float value)
    {
        this.value = value;
    }

    public static implicit operator EFloat(float value)
    {
        return new EFloat(value);
    }

    public static implicit operator float(EFloat v)
    {
        return v.value;
    }

    public override string ToString()
    {
        return value.ToString();
    }
}
