/*
 * Implementers turn a column name and its raw text into the text to display.
 */
namespace ModuControl
{
    // 列值显示文本的接口
    public interface BaseOperaDisplay
    {
        string GetText(string Column, string Text);
    }
}
