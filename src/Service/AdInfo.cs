namespace PrinoVio.Service
{
    /// <summary>
    /// 广告
    /// </summary>
    public class AdInfo
    {
        public string Title { get; set; }

        public string Url { get; set; }

        /// <summary>
        /// 广告位:"1"或"2"
        /// </summary>
        public string AdLocation { get; set; }
    }
}
