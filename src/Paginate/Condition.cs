namespace Privivan.Common.Paginate
{
    /// <summary>
    /// How the value of a filter <see cref="Field"/> is compared
    /// </summary>
    public enum Condition
    {
        /// <summary>
        /// The property equals the single value of the field
        /// </summary>
        Equal,
        /// <summary>
        /// The property lies between the two items of the field's array value e.g. ["10", "30"]
        /// </summary>
        Between
    }
}
