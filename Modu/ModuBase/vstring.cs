/*
 * A string list with helpers that return fallbacks instead of throwing, and that turn the list
 * into other shapes: a key map (smap), a list of one-field rows (vmap), fixed-size chunks or one
 * joined string. GetTop and GetLast give "" on an empty list. Every Tosmap overload ends in the
 * two-function form, which builds the map item by item in list order.
 */
using System;
using System.Collections.Generic;

namespace ModuBase
{
    // 字符串列表
    public class vstring : List<string>
    {
        public vstring()
        {
        }

        public vstring(params string[] Data) : base(Data)
        {
        }

        public vstring(vstring Data) : base(Data)
        {
        }

        public IEnumerable<string> each()
        {
            // Returns a copied array, so a loop over each() keeps working if the list is changed
            // during the loop.
            return ToArray();
        }

        public int size()
        {
            return Count;
        }

        public string GetTop()
        {
            // An empty list gives "" instead of an exception, so the caller cannot tell it apart
            // from a first item that is "".
            return Count > 0 ? this[0] : "";
        }

        public string GetLast()
        {
            return Count > 0 ? this[Count - 1] : "";
        }

        public bool find(string Value)
        {
            return Contains(Value);
        }

        public int FindKay(string Value)
        {
            // Gives -1 when the value is absent.
            return IndexOf(Value);
        }

        // 各项为键，值为空
        public smap Tosmap()
        {
            return Tosmap("");
        }

        // 各项为键，值都为 Value
        public smap Tosmap(string Value)
        {
            return Tosmap(s => s, s => Value);
        }

        public string ToStr(string Separ)
        {
            return string.Join(Separ, this);
        }

        public vstring Where(Func<string, bool> Call)
        {
            vstring Result = new vstring();
            foreach (string Value in this) if (Call(Value)) Result.Add(Value);
            return Result;
        }

        // 按数量分段
        public vector<vstring> Split(int Size)
        {
            vector<vstring> Result = new vector<vstring>();
            // Steps through the list in chunks of Size, and Math.Min trims the last chunk; e.g. 5
            // items with Size 2 give [0,1], [2,3], [4].
            for (int i = 0; i < Count; i += Size) Result.Add(new vstring(GetRange(i, Math.Min(Size, Count - i)).ToArray()));
            return Result;
        }

        public vmap ToVmap(string Field)
        {
            vmap Result = new vmap();
            // Each item becomes its own row, with the single field Field.
            foreach (string Value in this) Result.Add(new smap(Field, Value));
            return Result;
        }

        public smap Tosmap(Func<string, string> Kay, Func<string, string> Value)
        {
            smap Result = new smap();
            // Key and value are both computed from the same item, in list order.
            foreach (string Item in this) Result.Add(Kay(Item), Value(Item));
            return Result;
        }
    }
}
