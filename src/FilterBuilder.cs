/*
 * Builds an SQL-style filter that joins field = value terms with OR and skips null values. Fields
 * and values are matched by position, so values needs an entry for each field. For fields "A;B;C"
 * split on ';' and values ("x", null, 3), the result is A = 'x' OR C = 3.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace GaldeDex {

    class FilterBuilder {

        public static string Build(string fields, char[] separator, params object[] values) {
            // RemoveEmptyEntries drops empty names, so "A;;B" yields two fields, and the second
            // value pairs with B.
            return Build(fields.Split(separator, StringSplitOptions.RemoveEmptyEntries), values);
        }

        public static string Build(IEnumerable<string> fields, object[] values)
        {

            var b = new StringBuilder();
            var fieldArr = fields.ToArray();

            for (var i = 0; i < fieldArr.Length; i++)
            {
                if (values[i] == null) continue;
                if (b.Length != 0) b.Append(" OR ");
                Format(b, fieldArr[i], values[i]);
            }

            return b.ToString();
        }

        /// <summary>
        /// Writes the field equal to the value, with field as {0} and value as {1}.
        /// </summary>
        private static void Format(StringBuilder b, string field, object value) {
            // String : '{0}'
            b.AppendFormat(value is string ? "{0} = '{1}'" : "{0} = {1}", field, value);
        }

        private static bool IsNull(object value) {
            return value == null ? true : value == DBNull.Value ? true : false;
        }
    }
}
