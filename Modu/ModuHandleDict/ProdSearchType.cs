namespace ModuHandleDict
{
    public enum ProdSearchType
    {
        编号检索 = 0,
        品名检索 = 1,
    }
}
