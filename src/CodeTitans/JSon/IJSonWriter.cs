namespace CodeTitans.JSon {
    /// <summary>
    /// The writer that <see cref="IJSonWritable"/> objects write their members to.
    /// </summary>
    public interface IJSonWriter {
    }
}
