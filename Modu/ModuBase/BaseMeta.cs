/*
 * Maps an entity's public properties to and from an smap of strings by property name. GetValue
 * reads each readable, non-indexed property whose type passes IsValueType and stores its text.
 * SetValue walks the same properties the other way and parses matching keys through ToValue. The
 * field subset, the column list and the entity-to-entity copy are all built on these two passes.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace ModuBase
{
    // 数据实体基类：属性按名称与 smap 互转
    public class BaseMeta
    {
        /// <summary>
        /// Only these types are copied, so a nullable property such as int? is skipped in both
        /// directions because Nullable is not primitive.
        /// </summary>
        private static bool IsValueType(Type Type)
        {
            return Type == typeof(string) || Type.IsPrimitive || Type.IsEnum || Type == typeof(decimal) || Type == typeof(DateTime);
        }

        public smap GetValue()
        {
            smap Result = new smap();
            foreach (PropertyInfo Prop in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Indexers are excluded because GetValue(this, null) would need index arguments
                // for them.
                if (!Prop.CanRead || !IsValueType(Prop.PropertyType) || Prop.GetIndexParameters().Length > 0) continue;
                Result.Add(Prop.Name, BaseExtend.ToStr(Prop.GetValue(this, null)));
            }
            return Result;
        }

        // 只取指定的属性（逗号分隔）
        public smap GetValue(string Fields)
        {
            return GetValue().CutKay(Fields);
        }

        public void SetValue(smap Data)
        {
            foreach (PropertyInfo Prop in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // A property with no matching key keeps its current value, so a partial smap
                // updates only the fields it names.
                if (!Prop.CanWrite || !Data.find(Prop.Name) || !IsValueType(Prop.PropertyType)) continue;
                Prop.SetValue(this, ToValue(Prop.PropertyType, Data[Prop.Name]), null);
            }
        }

        // 按名称取属性值（如列表），没有为 null
        public object FindObject(string Name)
        {
            PropertyInfo Prop = GetType().GetProperty(Name, BindingFlags.Public | BindingFlags.Instance);
            return Prop == null ? null : Prop.GetValue(this, null);
        }

        // 同名属性取自另一实体
        public void SetValue(BaseMeta Data)
        {
            SetValue(Data.GetValue());
        }

        public vstring GetColumns()
        {
            return GetValue().GetKay();
        }

        private static object ToValue(Type Type, string Value)
        {
            if (Type == typeof(string)) return Value;
            if (Type == typeof(bool)) return Value == "1" || Value.ToLower() == "true";
            if (Type.IsEnum)
            {
                int Number;
                if (int.TryParse(Value, out Number)) return Enum.ToObject(Type, Number);
                return Enum.IsDefined(Type, Value) ? Enum.Parse(Type, Value) : Enum.ToObject(Type, 0);
            }
            if (Type == typeof(DateTime)) return sys._DateTime(Value);
            return Convert.ChangeType(Value.ToDouble(), Type, CultureInfo.InvariantCulture);
        }
    }
}
