    /// <summary>
    /// Team sides, with None for no alliance.
    /// </summary>
    public enum AllianceColor
    {
        None,
        Red,
        Blue
    }
