/*
 * Pairs a shape with string column values; the one-argument constructor supplies a new empty
 * dictionary so ColumnValues starts usable.
 */
using System.Collections.Generic;

namespace DalreNia.Core
{
    internal class Feature
    {
        public Feature(BaseShape shape)
            : this(shape, new Dictionary<string, string>())
        {
        }

        public Feature(BaseShape shape, Dictionary<string, string> columnValues)
        {
            Shape = shape;
            ColumnValues = columnValues;
        }

        public BaseShape Shape { get; private set; }

        public Dictionary<string, string> ColumnValues { get; private set; }
    }
}
