namespace CodeTitans.JSon {
    /// <summary>
    /// Describes a JSon array item that supports IDisposable.
    /// </summary>
    public interface IJSonWriterArrayItem : IJSonWriterItem {
    }
}
