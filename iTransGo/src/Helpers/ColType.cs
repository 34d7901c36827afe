/*
 * Names the kinds of value a column can hold, numbered from zero in declared order.
 */
using System;

namespace iTransGo.Helpers
{
    public enum ColType
    {
        Text,
        DateTime,
        Integer,
        Decimal,
        BLOB,
        BOOLEAN,
        STRING,
        INT
    }
}
