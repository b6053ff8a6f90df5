namespace ModuBase
{
    // 字符串 → smap 的表
    public class mmap : map<string, smap>
    {
    }
}
