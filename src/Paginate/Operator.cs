namespace Privivan.Common.Paginate
{
    /// <summary>
    /// How a filter <see cref="Field"/> joins the other fields of the query
    /// </summary>
    public enum Operator
    {
        /// <summary>
        /// The field and the others must all match
        /// </summary>
        And,
        /// <summary>
        /// Either the field or the others must match
        /// </summary>
        Or
    }
}
