namespace Bootstrap.Control
{
    /// <summary>
    /// Named display styles, each with its colour.
    /// </summary>
    public enum StyleType
    {
        /// <summary>
        /// Red
        /// </summary>
        Danger,

        /// <summary>
        /// Dark Grey (Black)
        /// </summary>
        Dark,

        /// <summary>
        /// Light Blue
        /// </summary>
        Info,

        /// <summary>
        /// Grey
        /// </summary>
        Light,

        /// <summary>
        /// Blue
        /// </summary>
        Primary,

        /// <summary>
        /// Grey
        /// </summary>
        Secondary,

        /// <summary>
        /// Green
        /// </summary>
        Success,

        /// <summary>
        /// Golden Yellow
        /// </summary>
        Warning
    }
}
