/// <summary>
/// Fixed tuning numbers, each held in a DesignValue's floatValue. SpawnDistance is 250.
/// </summary>
public static class DesignValues
{
    public static class NormalSuperMove
    {
        public static readonly DesignValue SpawnDistance = new DesignValue(250f);
    }
}

public class DesignValue
{
    public readonly float floatValue;

    public DesignValue(float _value)
    {
        floatValue = _value;
    }
}
