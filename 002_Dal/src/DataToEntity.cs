/*
 * Maps DataTable rows onto new objects of T by matching writable property names to column names
 * through reflection. FillModelList maps every row in table order by calling FillModel, which the
 * single-row lookups in the data layer also call directly on their first row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace Dal
{
    public class DataToEntity<T> where T : new()
    {
        /// <summary>
        /// 按列名填充属性：没有对应列的属性跳过，DBNull保留默认值，SQLite的Int64/Double等转换为属性的类型（0/1转bool）
        /// </summary>
        public static T FillModel(DataRow row)
        {
            T model = new T();
            foreach (PropertyInfo prop in typeof(T).GetProperties())
            {
                // Properties without a column keep their initial value, so a model may have more
                // properties than the query returns.
                if (!prop.CanWrite || !row.Table.Columns.Contains(prop.Name)) continue;
                object value = row[prop.Name];
                if (value == DBNull.Value) continue;
                // Convert.ChangeType narrows values, for example an Int64 5 becomes int 5 for an
                // int property, but a value outside int range throws OverflowException and aborts
                // the whole mapping.
                prop.SetValue(model, Convert.ChangeType(value, prop.PropertyType), null);
            }
            return model;
        }

        public static List<T> FillModelList(DataTable dt)
        {
            List<T> list = new List<T>();
            // dt must not be null; an empty table gives an empty list.
            foreach (DataRow row in dt.Rows)
            {
                list.Add(FillModel(row));
            }
            return list;
        }
    }
}
