namespace CodeTitans.JSon.ReaderHelpers {
    /// <summary>
    /// A keyword token read from the JSON text, handed to <see cref="IObjectFactory.CreateKeyword"/>.
    /// </summary>
    internal class TokenDataString {
    }
}
