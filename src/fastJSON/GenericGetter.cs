namespace fastJSON.Reflection
{
    /// <summary>
    /// 读取对象成员值的委托
    /// </summary>
    internal delegate object GenericGetter(object obj);
}
