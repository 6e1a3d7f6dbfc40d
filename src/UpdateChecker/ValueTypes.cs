/*
 * Three value kinds numbered 0 to 2; ftString is the default.
 */
namespace UpdateChecker
{
    public enum ValueTypes
    {
        ftString,           // 文本
        ftInteger,          // 数字
        ftBoolean           // 布尔值
    }
}
