using System.ComponentModel;

namespace Privivan.Common.Paginate
{
    /// <summary>
    /// An item for phrasing an instruction to sort an item
    /// </summary>
    public class SortParameter
    {
        /// <summary>
        /// The name of the property to sort
        /// </summary>
        public string PropertyName { get; set; }
        /// <summary>
        /// The ListSortDirection for the sorting order.
        /// </summary>
        public ListSortDirection Direction { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public SortParameter() { }

        /// <summary>
        /// Create a new SortParameter with propertyName and sort direction
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="direction"></param>
        public SortParameter(string propertyName, ListSortDirection direction)
        {
            // No validation: a null or empty property name is stored as is.
            PropertyName = propertyName;
            Direction = direction;
        }

        /// <summary>
        /// Implementation of to string that appends descending symbol (-) to its string value when direction is descending order
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Descending gives the name with a leading minus, for example "-Name"; ascending gives
            // "Name". With a null PropertyName, descending returns "-" and ascending returns null.
            return Direction == ListSortDirection.Descending ? "-" + PropertyName : PropertyName;
        }
    }
}
