namespace PrinoVio.APISdk.Model.UCenterOutput.ChildNode
{
    public class SoftBaseAttribute
    {
        /// <summary>
        /// key


        /// </summary>
        public string dKey { get; set; }

        /// <summary>
        /// Value


        /// </summary>
        public string dValue { get; set; }
    }
}
