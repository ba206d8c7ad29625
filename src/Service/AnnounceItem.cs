namespace PrinoVio.Service
{
    /// <summary>
    /// 公告
    /// </summary>
    public class AnnounceItem
    {
        /// <summary>
        /// "1"表示首页需要弹出
        /// </summary>
        public string isPop { get; set; }

        public string Title { get; set; }

        public string Url { get; set; }
    }
}
