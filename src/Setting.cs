namespace SolraRix
{
    /// <summary>
    /// The state of a headset package that the devices page can switch on and off.
    /// </summary>
    public enum Setting
    {
        Unset,
        Unknown,
        On,
        Off
    }
}
