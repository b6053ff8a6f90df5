using System.Collections.Generic;

namespace ModuBase
{
    // 泛型列表
    public class vector<T> : List<T>
    {
        public IEnumerable<T> each()
        {
            return ToArray();
        }

        public int size()
        {
            return Count;
        }
    }
}
